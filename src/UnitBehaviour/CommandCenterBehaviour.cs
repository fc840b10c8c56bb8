/*
 * A command center building that collects aim points and, when it dies, plays an explosion in
 * place of its model. SetAimPoint appends to AimPoints. GetClosestAimPoint returns the point
 * nearest a position by squared distance, or null if none were added. On death the explosion is
 * taken from the resource pool and placed at this transform, the appearance is hidden, and
 * Health.Die runs two seconds later on the timer component added in Awake.
 */
using Mars.Effects;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class CommandCenterBehaviour : BuildingBehaviour
    {
        private ITimers LocalTimers;
        private ZeroList<IAimPoint> AimPoints = new ZeroList<IAimPoint>();

        protected override void Awake()
        {
            base.Awake();

            LocalTimers = gameObject.AddComponent<Timers>();
        }

        public override void SetAimPoint(IAimPoint aimPoint)
        {
            Awake();
            AimPoints.Add(aimPoint);
        }

        public override IAimPoint GetClosestAimPoint(Vector3 position)
        {
            IAimPoint closest = null;
            var minSqrDistance = float.MaxValue;

            foreach (var item in AimPoints)
            {
                // Squared distance keeps the same ordering without a square root, and the strict <
                // keeps the first of equally near points. Example: distances 2 and 3 compare as 4
                // and 9.
                var sqrDistance = Vector3.SqrMagnitude(item.Position - position);
                if (sqrDistance < minSqrDistance)
                {
                    closest = item;
                    minSqrDistance = sqrDistance;
                }
            }

            return closest;
        }

        protected override void PrepareForDeath()
        {
            var gobject = ResourceManager.GetFromPool(DestroyEffects.CommandCenterExplosion);
            var destroyEffect = gobject.GetComponentAs<IEffect>();
            gobject.transform.position = transform.position;
            gobject.transform.rotation = transform.rotation;
            destroyEffect.Play();
            Appearance.Hide();

            // base.PrepareForDeath is not called, so the object is not deactivated here;
            // Health.Die follows 2 seconds after the explosion starts.
            LocalTimers.Wait(2f)
                .Done(Health.Die);
        }
    }
}
