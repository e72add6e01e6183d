/*
 * Returns a copy of the colour with its RGB kept and alpha replaced.
 */
using UnityEngine;

namespace Words.Extensions
{
	public static class TweenExtensions
	{
		public static Color Fade(this Color color, float targetAlpha)
		{
			var newColor = new Color(color.r, color.g, color.b, targetAlpha);
			return newColor;
		}
	}
}
