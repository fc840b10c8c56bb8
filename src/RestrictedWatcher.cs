/*
 * Turns a unit's transform each frame toward the aim point of the watched unit, through a Rotator
 * that applies the inspector's freezes and angle limits. Watch sets the target, while Stop and
 * WatchToPosition clear it, and disabling the component stops watching.
 */
using System;
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars
{
    public class RestrictedWatcher : MonoBehaviour, IWatcher
    {
        public float RotationSpeed = 25f;
        public bool FreezeRotationX;
        public bool FreezeRotationY;
        public bool FreezeRotationZ;
        public Vector3 MinAngles = new Vector3(-360, -360, -360);
        public Vector3 MaxAngles = new Vector3(360, 360, 360);
        public event Action PushStarted = () => { };
        public event Action PushStopped = () => { };
        public event Action HasStuck = () => { };
        private IUnit Target;
        private IUnit Unit;
        private Rotator Rotator;
        private bool IsWatching = false;

        public void WatchToPosition(Vector3 position)
        {
            Target = null;
        }

        public void Stop()
        {
            IsWatching = false;
            Target = null;
        }

        private void Awake()
        {
            // Freezes, limits and speed are copied when Awake runs, so later inspector edits do
            // not reach the rotator.
            Rotator = new Rotator(transform, RotationSpeed, FreezeRotationX, FreezeRotationY, FreezeRotationZ, MinAngles, MaxAngles);
            Unit = gameObject.GetComponentAs<IUnit>();

            IBehaviourComponents barrack = gameObject.GetComponentAs<IBehaviourComponents>();
            // Hands itself to the object's behaviour components as the watcher.
            barrack.SetWatcher(this);
        }

        void OnDisable()
        {
            // Clearing the target here means a re-enabled watcher stays still until it is given a
            // new target.
            Stop();
        }

        void Update()
        {
            // A dead unit keeps its last orientation.
            if (Unit.IsDead())
            {
                return;
            }
            if (Target != null)
            {
                Rotator.LookAt(Target.GetDefaultAimPoint());
            }
        }

        public void Watch(IUnit target)
        {
            Target = target;
            IsWatching = true;
        }

        public void WatchInDirection(Vector3 direction)
        {
            //Nothing
        }

        public Quaternion Rotation
        {
            get
            {
                return transform.rotation;
            }
        }

    }
}
