using UnityEngine;

/// <summary>
/// This class defines standart colors for Mars game
/// </summary>
public static class Palette
{	
	/// <summary>
	/// Neutral gray, all channels 0.68, alpha 1.
	/// </summary>
	public static readonly Color LightGray = new Color(0.68f, 0.68f, 0.68f);
}
