// Stand-in for the Unity engine (UnityEngine): a plain replacement so the game's scripts run here.
// Physics as simple geometry: every collider is a sphere around its (transformed) centre, its radius taken
// from the shape times the largest scale. Raycast, SphereCast and OverlapSphere answer from those spheres,
// nearest first, over enabled colliders on active objects in the layer mask. Rigidbody and joints keep
// their state; nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; (object)t != null; t = t._parent)
				{
					var body = t._gameObject.FindComponent(typeof(Rigidbody)) as Rigidbody;
					if ((object)body != null)
						return body;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		internal virtual float LocalRadius
		{
			get { return 0.5f; }
		}

		internal Vector3 WorldCenter
		{
			get { return transform.TransformPoint(LocalCenter); }
		}

		internal float WorldRadius
		{
			get
			{
				var s = transform.lossyScale;
				return LocalRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Physics.Cast(this, ray, 0f, maxDistance, out hitInfo);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		public Vector3 center { get; set; }

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override float LocalRadius
		{
			get { return radius; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

		public Vector3 center { get; set; }

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override float LocalRadius
		{
			get { return 0.5f * Math.Max(Math.Abs(size.x), Math.Max(Math.Abs(size.y), Math.Abs(size.z))); }
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		public Vector3 center { get; set; }

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override float LocalRadius
		{
			get { return Math.Max(radius, 0.5f * height); }
		}
	}

	public struct RaycastHit
	{
		internal Collider _collider;

		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider
		{
			get { return _collider; }
		}

		public Transform transform
		{
			get { return (object)_collider == null ? null : _collider.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return (object)_collider == null ? null : _collider.attachedRigidbody; }
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		internal static readonly List<Collider> Colliders = new List<Collider>();

		static bool Queried(Collider c, int layerMask)
		{
			if (c._destroyed || !c.enabled || (object)c._gameObject == null || !c._gameObject.activeInHierarchy)
				return false;
			return ((1 << c._gameObject.layer) & layerMask) != 0;
		}

		static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		static Vector3 Unit(Vector3 v)
		{
			var length = (float)Math.Sqrt(Dot(v, v));
			return length > 1e-12f ? new Vector3(v.x / length, v.y / length, v.z / length) : new Vector3(0f, 0f, 0f);
		}

		/// <summary>A sphere of <paramref name="castRadius"/> (0 for a ray) swept along the ray against one collider.</summary>
		internal static bool Cast(Collider c, Ray ray, float castRadius, float maxDistance, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			var direction = Unit(ray.direction);
			var centre = c.WorldCenter;
			var radius = c.WorldRadius;
			var reach = radius + castRadius;
			var offset = ray.origin - centre;
			var b = Dot(offset, direction);
			var cc = Dot(offset, offset) - reach * reach;
			if (cc <= 0f)
				return false;           // starts inside: not hit, as in Unity
			var discriminant = b * b - cc;
			if (discriminant < 0f)
				return false;
			var distance = -b - (float)Math.Sqrt(discriminant);
			if (distance < 0f || distance > maxDistance)
				return false;
			var sweptCentre = ray.origin + direction * distance;
			var normal = Unit(sweptCentre - centre);
			hit._collider = c;
			hit.distance = distance;
			hit.normal = normal;
			hit.point = centre + normal * radius;
			return true;
		}

		static bool Nearest(Ray ray, float castRadius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			var found = false;
			foreach (var c in Colliders.ToArray())
			{
				if (!Queried(c, layerMask))
					continue;
				RaycastHit hit;
				if (Cast(c, ray, castRadius, maxDistance, out hit) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Nearest(ray, 0f, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Nearest(ray, radius, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>Colliders whose sphere touches the given one, nearest first.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<KeyValuePair<float, Collider>>();
			foreach (var c in Colliders.ToArray())
			{
				if (!Queried(c, layerMask))
					continue;
				var offset = c.WorldCenter - position;
				var distance = (float)Math.Sqrt(Dot(offset, offset));
				if (distance <= radius + c.WorldRadius)
					hits.Add(new KeyValuePair<float, Collider>(distance, c));
			}
			hits.Sort((a, b) => a.Key.CompareTo(b.Key));
			var result = new Collider[hits.Count];
			for (var i = 0; i < result.Length; i++)
				result[i] = hits[i].Value;
			return result;
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	/// <summary>State only: position and rotation are the transform's; forces change velocity at most.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public Vector3 angularVelocity { get; set; }

		public bool isKinematic { get; set; }

		public bool detectCollisions { get; set; } = true;

		public bool useGravity { get; set; } = true;

		public bool freezeRotation { get; set; }

		public float mass { get; set; } = 1f;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		/// <summary>
		/// The transform is set at once here; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// Only VelocityChange and Impulse change velocity here, and they do so at once; Force
			// and Acceleration leave velocity unchanged, whereas Unity applies them during the
			// physics step.
			if (mode == ForceMode.VelocityChange)
				velocity = velocity + force;
			else if (mode == ForceMode.Impulse && mass > 0f)
				velocity = velocity + force * (1f / mass);
		}

		/// <summary>
		/// This has an empty body here; Unity pushes the body away from explosionPosition.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
		}

		/// <summary>
		/// This has an empty body here; Unity adds torque about the body's local axes.
		/// </summary>
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class ConfigurableJoint : Joint
	{
	}
}
