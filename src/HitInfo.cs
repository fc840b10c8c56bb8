using UnityEngine;

namespace Mars
{
	/// <summary>
	/// One hit: how much damage, from which kind of unit, where it struck and the surface normal there.
	/// </summary>
	public struct HitInfo
	{
		public readonly float Damage;
		public readonly Units From;
		public readonly Vector3 Position;
		public readonly Vector3 Normal;

		public HitInfo(float damage, Units from, Vector3 position, Vector3 normal)
		{
			Damage = damage;
			From = from;
			Position = position;
			Normal = normal;
		}
	}
}
