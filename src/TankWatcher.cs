/*
 * Turns a unit's turret toward a watched target through a Rotator that is limited by the
 * inspector's angle limits and axis freezes. Awake registers the component as the watcher on the
 * same object's behaviour components. Update does nothing for a dead unit, tracks the target's aim
 * point while Target is set, and returns to forward only when nothing is being watched. Stop,
 * which OnDisable also calls, clears both the target and the watching flag.
 */
using System;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
	public class TankWatcher : MonoBehaviour, IWatcher
	{
		public event Action PushStarted = delegate{};
		public event Action PushStopped = delegate{};
		public event Action HasStuck = delegate{};

		// Properties:
		public float RotationSpeed = 25f;

		public bool FreezeRotationX;
		public bool FreezeRotationY;
		public bool FreezeRotationZ;
		
		public Vector3 MinAngles = new Vector3(-360,-360,-360);
		public Vector3 MaxAngles = new Vector3(360,360,360);

		// Inner:
		private IUnit Target;

		private IUnit Unit;
		private Rotator Rotator;
		private bool IsWatching;
		

		public void WatchToPosition(Vector3 position)
		{
			// Clears the target but leaves IsWatching unchanged. After an earlier Watch call the
			// turret therefore holds its current rotation instead of returning forward.
			Target = null;
		}
	    
		public void Stop()
		{
			IsWatching = false;
			Target = null;
		}

		void Awake()
		{
			// The Rotator takes the inspector values once, so changing RotationSpeed, the freezes
			// or the angle limits after Awake has no effect.
			Rotator = new Rotator(transform, RotationSpeed, FreezeRotationX, FreezeRotationY, FreezeRotationZ, MinAngles, MaxAngles);
			Unit = transform.gameObject.GetComponentAs<IUnit>();
			IBehaviourComponents behaviour = gameObject.GetComponentAs<IBehaviourComponents> ();
			behaviour.SetWatcher (this);
		}

		void OnDisable()
		{
			Stop();
		}

		void Update()
		{
			if (Unit.IsDead())
			{
				return;
			}

			if (Target != null)
			{
				Rotator.LookAt(Target.GetDefaultAimPoint());
			}
			else if (!IsWatching)
			{
				Rotator.LookAtForward();
			}
		}

		public void Watch(IUnit target)
		{
			Target = target;
			IsWatching = true;
		}

		public void WatchInDirection(Vector3 direction)
		{
		}

		public Quaternion Rotation { get { return transform.rotation; } }
	}
}
