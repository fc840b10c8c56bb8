/*
 * Treats a set of units as one group. Members come from child objects carrying an IUnit, found in
 * Awake, or are added through Add and AddRange. Most orders loop over the members; move orders go
 * through the human army obtained from CompositionRoot. The WaitFor methods register conditions
 * with a ConditionTracker that Update checks every frame through CheckAll. Extract hands out the
 * current list and starts an empty one, so later orders no longer reach the extracted units.
 */
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mars
{
    public class UnitGroup2 : MonoBehaviour, ITransformProvider, IUnitGroup
    {
        public UnitGroup2()
            : base()
        {
        }

        public Transform Transform { get; private set; }

        private Awaker Awaker;
        private ZeroList<IUnit> Units = new ZeroList<IUnit>();

        /// <summary>
        /// Iterating a Transform yields only its direct children, so grandchildren are not scanned,
        /// and children without an IUnit are skipped.
        /// </summary>
        private void Awake()
        {
            if (Awaker.IsAwaked)
            {
                return;
            }

            Transform = transform;
            // Move and AggressiveMove depend on this army, so they need Awake to have run.
            PlayerCommands = CompositionRoot.GetHumanArmy();
            foreach (Transform child in transform) {
                var unit = child.gameObject.GetComponentAs<IUnit>();
                if (unit != null) {
                    Units.Add(unit);
                }
            }
        }

        private void Update()
        {
            WaitingCollection.CheckAll();
        }

        /// <summary>
        /// Returns the member at index 0; the group needs at least one member.
        /// </summary>
        public IUnit GetFirst()
        {
            IUnit unit = Units[0];
            return unit;
        }

        public void Add(IUnit member)
        {
            Units.Add(member);
        }

        public void AddRange(IEnumerable<IUnit> collection)
        {
            Units.AddRange(collection);
        }

        /// <summary>
        /// Returns the existing list object rather than a copy. The group carries on with a new
        /// empty list, so the returned list no longer changes with this group.
        /// </summary>
        public IList<IUnit> Extract()
        {
            var copy = Units;
            Units = new ZeroList<IUnit>();
            return copy;
        }

        public void Remove(IUnit member)
        {
            Units.Remove(member);
        }

        /// <summary>
        /// Average of the members' ground positions, or Vector3.zero for an empty group. Example:
        /// units at (0,0,0), (2,0,0) and (4,0,6) give (6,0,6)/3 = (2,0,2).
        /// </summary>
        public Vector3 GroupPivot
        {
            get
            {
                if (Units.Count == 0)
                {
                    return Vector3.zero;
                }

                var center = Units[0].GroundPosition;
                for (int i = 1; i < Units.Count; i++)
                {
                    center += Units[i].GroundPosition;
                }
                center /= Units.Count;
                return center;
            }
        }

        public void Enable()
        {
            foreach (var unit in Units)
            {
                unit.Enable();
            }
        }

        public void Disable()
        {
            foreach (var unit in Units)
            {
                unit.Disable();
            }
        }

        public void Die()
        {
            foreach (var unit in Units)
            {
                unit.Die();
            }
        }

        public void Follow(IUnit target)
        {
            foreach (var unit in Units)
            {
                unit.Follow(target);
            }
        }

        /// <summary>
        /// Unlike Follow and Attack, which order each unit, move orders pass the whole list to the
        /// army in one call.
        /// </summary>
        public void Move(Vector3 position)
        {
            PlayerCommands.MoveUnitsTo(Units, position);
        }

        public void AggressiveMove(Vector3 position)
        {
            PlayerCommands.AggressiveMoveUnitsTo(Units, position);
        }

        public void Attack(IUnit target)
        {
            foreach (var unit in Units)
            {
                unit.Attack(target);
            }
        }

        public void SetImmortal(bool isImmortal)
        {
            foreach (var unit in Units)
            {
                unit.Immortal = isImmortal;
            }
        }

        /// <summary>
        /// Holds the conditions registered by the WaitFor methods; Update polls them every frame.
        /// </summary>
        private ConditionTracker WaitingCollection = new ConditionTracker();

        /// <summary>
        /// The lambda captures the marker, so its Position and DetectRadius are read again on every
        /// check.
        /// </summary>
        public IPromise WaitForDestinationReached(Mission.IPointMarker pointMarker)
        {
            IPromise promise = WaitingCollection.Track(() => IsDestinationReached(pointMarker));
            return promise;
        }

        public IPromise WaitForLastMemberDying()
        {
            return WaitingCollection.Track(() => IsLastMemberDying());
        }

        public IPromise WaitForMemberDying()
        {
            return WaitingCollection.Track(() => IsAtLeastOneDying());
        }

        public IPromise WaitForMemberDied()
        {
            return WaitingCollection.Track(() => IsAtLeastOneDead());
        }

        public IPromise WaitForGroupDied()
        {
            return WaitingCollection.Track(() => IsAllDead());
        }

        public IPromise WaitForSelected()
        {
            return WaitingCollection.Track(() => IsAllSelected());
        }

        /// <summary>
        /// Stopping is done as a move order to each unit's own current ground position.
        /// </summary>
        public void Stop()
        {
            foreach (var unit in Units)
            {
                unit.Move(unit.GroundPosition);
            }
        }

        public void SetSelectable(bool isSelectable)
        {
            foreach (var unit in Units)
            {
                unit.IsSelectable = isSelectable;
            }
        }

        public void SetFraction(Fractions fraction)
        {
            foreach (var unit in Units)
            {
                unit.Fraction = fraction;
            }
        }

        public void ShowMarker(EUnitMarkers marker)
        {
            foreach (var unit in Units)
            {
                unit.ShowMarker(marker);
            }
        }

        public void HideMarker(EUnitMarkers marker)
        {
            foreach (var unit in Units)
            {
                unit.HideMarker(marker);
            }
        }

        public void HideMarkers()
        {
            foreach (var unit in Units)
            {
                unit.HideMarkers();
            }
        }

        /// <summary>
        /// True only when the group has members and every one is within the marker's reach. The
        /// radius is squared before being passed to Measure.IsReachable; for example, DetectRadius
        /// 3 gives a threshold of 9.
        /// </summary>
        private bool IsDestinationReached(Mission.IPointMarker marker)
        {
            var threshold = marker.DetectRadius * marker.DetectRadius;
            if (Units.Count == 0)
            {
                return false;
            }
            foreach (var unit in Units)
            {
                if (Measure.IsReachable(unit.GroundPosition, marker.Position, threshold))
                {
                    continue;
                }
                return false;
            }
            return true;
        }

        private bool IsAtLeastOneDying()
        {
            foreach (var unit in Units)
            {
                if (unit.IsDying())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when every member counts as null or not alive and at least one of them reports
        /// IsDying. Any living member returns false at once, and an empty group gives false.
        /// </summary>
        private bool IsLastMemberDying()
        {
            var hasDying = false;
            foreach (var unit in Units)
            {
                if (!unit.IsNullOrNotAlive())
                {
                    return false;
                }
                if (unit.IsDying())
                {
                    hasDying = true;
                }
            }
            return hasDying;
        }

        /// <summary>
        /// True as soon as any member is null or not alive; false for an empty group.
        /// </summary>
        private bool IsAtLeastOneDead()
        {
            foreach (var unit in Units)
            {
                if (unit.IsNullOrNotAlive())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for an empty group, so WaitForGroupDied on a group with no members is met at the
        /// first check.
        /// </summary>
        private bool IsAllDead()
        {
            foreach (var unit in Units)
            {
                if (!unit.IsNullOrNotAlive())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Requires at least one member, so an empty group never counts as selected.
        /// </summary>
        private bool IsAllSelected()
        {

            return Units.Count != 0 && Units
                .All(unit => unit.IsMarkedAsSelected);
        }

        private IArmy PlayerCommands;
    }
}
