using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Maps a value from 0 to 1 onto a three-stop gradient, which by default runs red, yellow,
	/// green.
	/// </summary>
	public class TriColorGradient
	{
		private readonly Color ColorZero;
		private readonly Color ColorHalf;
		private readonly Color ColorOne;

		public TriColorGradient() : this(Color.red, Color.yellow, Color.green)
		{
		}

		public TriColorGradient(Color colorZero, Color colorHalf, Color colorOne)
		{
			ColorZero = colorZero;
			ColorHalf = colorHalf;
			ColorOne = colorOne;
		}

		public Color GetColor(float normalizedValue)
		{
			// Each half of the range is stretched to a full 0 to 1 blend. For example, 0.75 gives
			// t 0.5 between the half and one colors, and 0.25 gives t 0.5 between the zero and
			// half colors. Color.Lerp clamps t, so out-of-range input returns the end colors.
			if (normalizedValue > 0.5f)
			{
				return Color.Lerp(ColorHalf, ColorOne, (normalizedValue * 2.0f) - 1.0f);
			}

			return Color.Lerp(ColorZero, ColorHalf, normalizedValue * 2.0f);
		}
    }
}
