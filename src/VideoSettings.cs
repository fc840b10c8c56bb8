/*
 * Bundles resolution, quality index, fullscreen flag and display index; as a struct it is copied
 * by value.
 */
using UnityEngine;

namespace Mars
{
	public struct VideoSettings
	{
		public Resolution Resolution;
		public int QualityIndex;
		public bool IsFullscreen;
		public int DisplayIndex;
	}
}
