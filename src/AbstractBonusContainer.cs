using System;
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
    /// <summary>
    /// A container of Karmium lying on the map. The first living player unit that comes within
    /// CollideRadius of it picks it up: Detected fires, the collide promise resolves and the
    /// container leaves the map. The mission credits its Karmium.
    /// </summary>
    public abstract class AbstractBonusContainer : BaseUnit
    {
        public int Karmium;
        public float CollideRadius = 3f;

        public event Action Detected = () => { };

        /// <summary>
        /// Made with the object, so a mission may wait before the container is first enabled.
        /// </summary>
        private Deferred Collided = new Deferred();
        private IUnitRepository Repository;

        public override LocationArea WeaponArea
        {
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }

        protected override void Awake()
        {
            base.Awake();
            Repository = CompositionRoot.GetUnitRepository();
            IsSelectable = false;
            Fraction = Fractions.Neutral;
        }

        private void Update()
        {
            foreach (var unit in Repository.AllHumans)
            {
                if (!unit.IsNullOrNotAlive() && Measure.IsReachable(unit.GroundPosition, GroundPosition, CollideRadius * CollideRadius))
                {
                    PickUp();
                    return;
                }
            }
        }

        /// <summary>
        /// Each wait gets its own promise, so cancelling one cancels no other. Waits made before the
        /// pick-up resolve with it; after it a new wait is for the next pick-up.
        /// </summary>
        public IPromise WaitForCollide()
        {
            var deferred = new Deferred();
            Collided.Done(() => deferred.Resolve());
            return deferred.Promise();
        }

        private void PickUp()
        {
            var collided = Collided;
            Collided = new Deferred();

            Detected();
            Disable();
            collided.Resolve();
        }
    }
}
