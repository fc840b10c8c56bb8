// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using Apex.Common;
using UnityEngine;

namespace Apex.Units
{
	/// <summary>
	/// The unit's size and attributes.
	/// </summary>
	public class UnitComponent : MonoBehaviour
	{
		public float radius = 0.5f;
		public AttributeMask attributes;
	}
}
