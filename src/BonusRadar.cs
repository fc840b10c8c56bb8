using UnityEngine;

namespace Mars
{
	/// <summary>
	/// A trigger area placed around a bonus container in the scene. The missions hold it as a
	/// scene reference only; the trap radar does the detecting.
	/// </summary>
	public class BonusRadar : MonoBehaviour
	{
	}
}
