// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using Apex.Units;
using UnityEngine;

namespace Apex.Steering
{
	/// <summary>
	/// One steering behaviour of a unit. While enabled it belongs to the SteerableUnitComponent on
	/// its object, which each frame adds weight times its movement vector to the unit's target
	/// velocity.
	/// </summary>
	public abstract class SteeringComponent : MonoBehaviour
	{
		public float weight = 1f;

		private SteerableUnitComponent _steerable;
		private UnitComponent _unit;

		/// <summary>
		/// The object's transform, kept from Awake.
		/// </summary>
		protected Transform transformCached { get; private set; }

		/// <summary>
		/// The unit's size and attributes.
		/// </summary>
		protected UnitComponent unit
		{
			get
			{
				if (_unit == null)
				{
					_unit = GetComponent<UnitComponent>();
				}

				return _unit;
			}
		}

		/// <summary>
		/// The unit this behaviour steers, or null while there is none on the object.
		/// </summary>
		protected SteerableUnitComponent steerable
		{
			get
			{
				Bind();
				return _steerable;
			}
		}

		protected virtual void Awake()
		{
			transformCached = transform;
		}

		protected virtual void OnEnable()
		{
			Bind();
		}

		protected virtual void OnDisable()
		{
			if (_steerable != null)
			{
				_steerable.RemoveSteeringComponent(this);
				_steerable = null;
			}
		}

		protected virtual void Update()
		{
			// The unit may be added to the object after this behaviour.
			Bind();
		}

		/// <summary>
		/// The velocity this behaviour asks for, given the unit's current velocity.
		/// </summary>
		protected abstract Vector3 GetMovementVector(Vector3 currentVelocity);

		internal Vector3 GetSteering(Vector3 currentVelocity)
		{
			if (transformCached == null)
			{
				transformCached = transform;
			}

			return GetMovementVector(currentVelocity) * weight;
		}

		private void Bind()
		{
			if (_steerable != null || !enabled)
			{
				return;
			}

			// Only a unit the object holds; GetComponents makes none where there is none.
			var units = GetComponents<SteerableUnitComponent>();
			if (units.Length > 0)
			{
				_steerable = units[0];
				_steerable.AddSteeringComponent(this);
			}
		}
	}
}
