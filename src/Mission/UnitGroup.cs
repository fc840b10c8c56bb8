/*
 * Gathers the units under this object's children, disables them, and issues commands to all of
 * them at once. Wait methods start a timer that checks a condition every 0.1 seconds: arrival, all
 * dead, any dead or all selected. When the condition holds, the timer is set to no-op and its
 * deferred is resolved and then replaced. A promise already handed out stays resolved, and a later
 * wait gets a fresh one. Command methods return promises that are resolved at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Evtebex.Async;
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.Mission
{
    [System.Obsolete]
    public class UnitGroup : MonoBehaviour
    {
        /// <summary>
        /// Each deferred backs one wait condition and is swapped for a new instance right after it
        /// resolves.
        /// </summary>
        Deferred AllIsDied = new Deferred();
        Deferred GroupSelected = new Deferred();
        Deferred AtLeastOneDied = new Deferred();
        Deferred DestinationReached = new Deferred();

        Vector3 Destination;
        float DetectDistance;

        /// <summary>
        /// There is one timer per condition, so each check can run or be stopped on its own.
        /// </summary>
        UpdateTimer CheckDistanceTimer;
        UpdateTimer CheckForDeathTimer;
        UpdateTimer CheckForSelectTimer;
        UpdateTimer CheckForAnyDeadTimer;
        Evtebex.Utils.ITimers Timers;
        IArmy PlayerCommands;
        IResourceManager ResourceManager;

        public List<IUnit> Units { get; private set; }

        void Awake()
        {
            Units = new Evtebex.Collections.ZeroList<IUnit>();
            Timers = CompositionRoot.GetTimers();
            PlayerCommands = CompositionRoot.GetHumanArmy();
            ResourceManager = CompositionRoot.GetResourceManager();

            CheckForDeathTimer = new UpdateTimer(gameObject);
            CheckDistanceTimer = new UpdateTimer(gameObject);
            CheckForSelectTimer = new UpdateTimer(gameObject);
            CheckForAnyDeadTimer = new UpdateTimer(gameObject);
        }

        void Start()
        {
            IUnit unit;

            // Only direct children are scanned, and a child for which GetComponentAs yields no
            // IUnit is skipped.
            foreach (Transform child in transform)
            {
                unit = child.gameObject.GetComponentAs<IUnit>();

                if (unit != null)
                {
                    Units.Add(unit);
                    // Every child unit is switched off at once, so the group stays inactive until
                    // Spawn enables it.
                    unit.Disable();
                }
            }
        }

        /// <summary>
        /// Mean of the ground positions: units at (0,0,0) and (4,0,2) give (2,0,1). An empty group
        /// returns zero, which also avoids dividing by a count of zero.
        /// </summary>
        public Vector3 GroupPivot
        {
            get
            {
                if (Units.Count == 0) return Vector3.zero;

                Vector3 groupPivot = Units[0].GroundPosition;

                for (int i = 1; i < Units.Count; i++)
                {
                    groupPivot += Units[i].GroundPosition;
                }

                groupPivot /= Units.Count;

                return groupPivot;
            }
        }

        /// <summary>
        /// The returned promise is resolved as soon as every unit is enabled, not when any spawn
        /// visuals finish.
        /// </summary>
        public IPromise Spawn()
        {
            var spawnDoneDeferred = new Deferred();

            foreach (var unit in Units)
            {
                unit.Enable();
            }

            return spawnDoneDeferred.Resolve();
        }

        /// <summary>
        /// Units are killed through Die rather than disabled.
        /// </summary>
        public IPromise Hide()
        {
            var hideDoneDeferred = new Deferred();

            foreach (var unit in Units)
            {
                unit.Die();
            }

            return hideDoneDeferred.Resolve();
        }

        public IPromise Destroy()
        {
            var destroyDoneDeferred = new Deferred();

            foreach (var unit in Units)
            {
                // Each unit gets a pooled explosion effect placed at its default aim point and
                // played before the hit is applied.
                var hit = new HitInfo(10000f, Mars.Units.Mortar, unit.GetDefaultAimPoint(), Vector3.up);
                BlastEffectParticles explosionEffect = ResourceManager.GetFromPool<WeaponHitEffectEnum, BlastEffectParticles>(WeaponHitEffectEnum.BazookaExplosion);
                explosionEffect.transform.position = hit.Position;
                explosionEffect.Play();
                unit.TakeHit(hit);
            }

            return destroyDoneDeferred.Resolve();
        }

        [System.Obsolete]
        public void Append(UnitGroup group)
        {
            Units.AddRange(group.Units);
        }

        /// <summary>
        /// Calling this again while a wait is pending restarts the timer with the new marker but
        /// returns the same unresolved deferred.
        /// </summary>
        public IPromise WaitForDestinationReached(IPointMarker missionMarker)
        {
            DetectDistance = missionMarker.DetectRadius;
            Destination = missionMarker.Position;
            CheckDistanceTimer.SetRegular(0.1f, CheckDistance);

            return DestinationReached;
        }

        /// <summary>
        /// The promise resolves immediately after the order is given, not on arrival; use
        /// WaitForDestinationReached to wait for arrival.
        /// </summary>
        public IPromise Move(Vector3 position)
        {
            Deferred done = new Deferred();
            PlayerCommands.MoveUnitsTo(Units, position);

            return done.Resolve();
        }

        public IPromise AggressiveMove(Vector3 position)
        {
            Deferred done = new Deferred();
            PlayerCommands.AggressiveMoveUnitsTo(Units, position);

            return done.Resolve();
        }

        public IPromise Attack(IUnit target)
        {
            Deferred done = new Deferred();
            foreach (IUnit unit in Units)
            {
                unit.Attack(target);
            }

            return done.Resolve();
        }
        public IPromise WaitForDeath()
        {
            CheckForDeathTimer.SetRegular(0.1f, CheckForAllDead);

            return AllIsDied;
        }
        /// <summary>
        /// Replacing the deferred orphans the promise returned earlier by WaitForDeath, which will
        /// then never resolve.
        /// </summary>
        public void CancelDeathWaiting()
        {
            CheckForDeathTimer.SetNOOP();
            AllIsDied = new Deferred();
        }

        public IPromise WaitForAnyDead()
        {
            CheckForAnyDeadTimer.SetRegular(0.1f, CheckForAnyDead);
            return AtLeastOneDied.Promise();
        }

        public IPromise WaitForSelected()
        {
            CheckForSelectTimer.SetRegular(0.1f, CheckForSelect);

            return GroupSelected;
        }

        /// <summary>
        /// GroupPivot is recomputed for each unit in the loop.
        /// </summary>
        public void Stop()
        {
            foreach (IUnit unit in Units)
            {
                unit.Move(GroupPivot);
            }
        }

        public void SetSelectable(bool isSelectable)
        {
            foreach (IUnit unit in Units)
            {
                unit.IsSelectable = isSelectable;
            }
        }

        public void SetFraction(Fractions fraction)
        {
            foreach (IUnit unit in Units)
            {
                unit.Fraction = fraction;
            }
        }

        /// <summary>
        /// Null entries count as dead, and an empty group counts as all dead.
        /// </summary>
        public bool AllIsDead
        {
            get
            {
                bool allIsDead = true;

                for (int i = 0; i < Units.Count; i++)
                {
                    if (Units[i] != null && !Units[i].IsDead())
                    {
                        allIsDead = false;
                        break;
                    }
                }

                return allIsDead;
            }
        }

        /// <summary>
        /// The marker radius is squared for the comparison, so radius 3 becomes 9. Every unit is
        /// checked with no early exit, and an empty group resolves on the first tick.
        /// </summary>
        void CheckDistance()
        {
            bool isEveryoneAtDestination = true;
            int groupCount = Units.Count;

            for (int i = groupCount - 1; i >= 0; i--)
            {
                IUnit unit = Units[i];
                float distanceSqr = DetectDistance * DetectDistance;
                if (!Measure.IsReachable(unit.GroundPosition, Destination, distanceSqr))
                {
                    isEveryoneAtDestination = false;
                }
            }

            if (isEveryoneAtDestination)
            {
                Debug.Log("finish");
                CheckDistanceTimer.SetNOOP();
                DestinationReached.Resolve();
                DestinationReached = new Deferred();
            }
        }

        void CheckForAllDead()
        {
            if (AllIsDead)
            {
                CheckForDeathTimer.SetNOOP();
                AllIsDied.Resolve();
                AllIsDied = new Deferred();
            }
        }

        /// <summary>
        /// A null entry counts as a death, and the first dead unit found ends the scan.
        /// </summary>
        void CheckForAnyDead()
        {
            for (int i = 0; i < Units.Count; i++)
            {
                if (Units[i] == null || Units[i].IsDead())
                {
                    CheckForAnyDeadTimer.SetNOOP();
                    AtLeastOneDied.Resolve();
                    AtLeastOneDied = new Deferred();
                    break;
                }
            }
        }

        /// <summary>
        /// The first unselected unit ends this tick without resolving. An empty group resolves on
        /// the first tick.
        /// </summary>
        void CheckForSelect()
        {
            foreach (var unit in Units)
            {
                if (!unit.IsMarkedAsSelected)
                {
                    return;
                }
            }
            CheckForSelectTimer.SetNOOP();
            GroupSelected.Resolve();
            GroupSelected = new Deferred();
        }

        public void SetImmortal(bool isImmortal)
        {
            foreach (var unit in Units)
            {
                unit.Immortal = isImmortal;
            }
        }
    }
}
