/*
 * Animates a turret that has no clips by turning its transform, through a Rotator, toward a cycle
 * of points around the unit while idle. Idle sets IsIdle and every other IAnimator call clears it,
 * which freezes the turret at its current facing. Update does the work only while IsIdle holds.
 * OnCompleteOnce has no clip length to wait for, so it invokes the callback at once.
 */
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    public class HumanTurretAnimator : MonoBehaviour, IAnimator
    {
        private const float RotationSpeed = 1.0f;
        private const float NextPointTime = 3.0f;

        private IUnit Unit;
        private Rotator MainRotator;
        private bool IsIdle;
        private float NextPointCountdown;
        private int PointIndex;
        private Vector3 LookAtPoint;

        /// <summary>
        /// Offsets added to the unit's GroundPosition: four sit 100 units along plus or minus x and
        /// four along plus or minus z, each pair at height 0 and 100.
        /// </summary>
        private Vector3[] Points = new Vector3[]
        {
            new Vector3(100.0f, 100.0f, 0.0f),
            new Vector3(100.0f, 0.0f, 0.0f),
            new Vector3(-100.0f, 0.0f, 0.0f),
            new Vector3(-100.0f, 100.0f, 0.0f),

            new Vector3(0.0f, 100.0f, 100.0f),
            new Vector3(0.0f, 0.0f, 100.0f),
            new Vector3(0.0f, 0.0f, -100.0f),
            new Vector3(0.0f, 100.0f, -100.0f)
        };


        private void Awake()
        {
            // A random start spreads turrets across the cycle. The index is advanced before its
            // first use, so a start of 7 wraps and looks at point 0 first.
            PointIndex = UnityEngine.Random.Range(0, Points.Length);
            Unit = gameObject.GetComponentAs<IUnit>();
            MainRotator = new Rotator(transform, RotationSpeed, true, false, true, new Vector3(-360.0f, -360.0f, -360.0f), new Vector3(360.0f, 360.0f, 360.0f));
            UnitComponents.Set(this);
        }


        private void Update()
        {
            if (IsIdle)
            {
                NextPointCountdown -= Time.deltaTime;
                // NextPointCountdown starts at zero, so the first idle frame picks a point at
                // once; after that a new point comes every 3 seconds.
                if (NextPointCountdown <= 0.0f)
                {
                    NextPointCountdown = NextPointTime;
                    PointIndex++;
                    if (PointIndex >= Points.Length)
                    {
                        PointIndex = 0;
                    }
                    LookAtPoint = Unit.GroundPosition + Points[PointIndex];
                }
                MainRotator.LookAt(LookAtPoint);
            }
        }

        public void Idle()
        {
            IsIdle = true;
        }

        public void OnCompleteOnce(Action callback)
        {
            callback();
        }

        public void Run()
        {
            IsIdle = false;
        }

        public void Shot()
        {
            IsIdle = false;
        }

        public void StartAttack()
        {
            IsIdle = false;
        }

        public void StopAttack()
        {
            IsIdle = false;
        }

        public void Die()
        {
            IsIdle = false;
        }

        public void SwitchTargetType(LocationArea type)
        {
            IsIdle = false;
        }

        public void SwitchMode(UnitModes mode)
        {
            IsIdle = false;
        }

        public void LegsRun()
        {
            IsIdle = false;
        }

        public void LegsIdle()
        {
            IsIdle = false;
        }
    }
}
