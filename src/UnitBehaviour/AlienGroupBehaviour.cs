/*
 * Runs a group of alien units through a per-frame state machine. From Idling it goes to
 * AggroMoving, where the leader's scanner picks a random target in aggro range. The group then
 * aggressively moves to that target and stays in Attacking until every living non-leader guard is
 * idle again. After that, each unit is sent back to the position saved before the attack, and the
 * group returns through Moving to Idling. Idling, Moving and Attacking each switch to AllDead once
 * the leader is dead or no member is alive, and AllDead does nothing further.
 */
using Mars.Mission;
using Evtebex.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class AlienGroupBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Must be set before Awake, which takes the scanner from the leader's game object. The
        /// leader is excluded from GuardBehaviours and from the idle check.
        /// </summary>
        public IUnit Leader;

        private enum State
        {
            Idling,
            Attacking,
            Moving,
            AggroMoving,
            AllDead
        }

        private IRouter Router;
        private IScanner Scanner;

        private Mission.UnitGroup UnitGroup;

        /// <summary>
        /// Leader is cast to MonoBehaviour, so it has to be a component on a game object, and the
        /// UnitGroup must sit on this same object.
        /// </summary>
        private void Awake()
        {
            UnitGroup = GetComponent<Mission.UnitGroup>();
            var leaderGameObject = ((MonoBehaviour)Leader).gameObject;
            Router = leaderGameObject.GetComponentAs<IRouter>();
            Scanner = leaderGameObject.GetComponentAs<IScanner>();
        }

        /// <summary>
        /// Maps each non-leader member to its AlienUnitBehaviour. IsAllIdle looks members up here,
        /// so every non-leader member needs that component when Start runs.
        /// </summary>
        private void Start()
        {
            foreach (var unit in UnitGroup.Units)
            {
                if (unit == Leader)
                {
                    continue;
                }
                var unitGameObject = ((MonoBehaviour) unit).gameObject;
                GuardBehaviours[unit] = unitGameObject.GetComponentAs<AlienUnitBehaviour>();
            }
        }
        
        /// <summary>
        /// Starts as Idling, the enum's default value, so the first Update moves straight to
        /// AggroMoving while the group is alive.
        /// </summary>
        private State CurrentState;

        private void Update()
        {
            switch (CurrentState)
            {
            case State.Idling:
                IdleUpdate();
                break;
            case State.Moving:
                MoveUpdate();
                break;
            case State.Attacking:
                AttackUpdate();
                break;
            case State.AggroMoving:
                AggroMoveUpdate();
                break;
            case State.AllDead:
                break;
            default:
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Ground positions saved by SeavePositions just before an attack; RestorePositions sends
        /// each unit back to its entry here.
        /// </summary>
        private IDictionary<IUnit, Vector3> Positions = new Dictionary<IUnit, Vector3>();

        private void IdleUpdate()
        {
            if (!GroupAlive())
            {
                CurrentState = State.AllDead;
                return;
            }
            CurrentState = State.AggroMoving;
        }

        private void MoveUpdate()
        {
            if (!GroupAlive())
            {
                CurrentState = State.AllDead;
                return;
            }
            if (IsAllIdle())
            {
                CurrentState = State.Idling;
                return;
            }
        }

        private IDictionary<IUnit, AlienUnitBehaviour> GuardBehaviours = new Dictionary<IUnit, AlienUnitBehaviour>();

        private void AttackUpdate()
        {
            if (!GroupAlive())
            {
                CurrentState = State.AllDead;
                return;
            }
            if (IsAllIdle())
            {
                RestorePositions();
                CurrentState = State.Moving;
                return;
            }
        }

        /// <summary>
        /// Polls the leader's scanner every frame; while it returns null, nothing changes and the
        /// group stays in AggroMoving.
        /// </summary>
        private void AggroMoveUpdate()
        {
            Target = Scanner.GetRandomTargetInAggroRange();
            if (Target != null)
            {
                // Positions are saved before the move order, so they hold where each unit stood
                // when the target was found.
                SeavePositions();

                UnitGroup.AggressiveMove(Target.GroundPosition);
                CurrentState = State.Attacking;
            }
        }

        private void SeavePositions()
        {
            foreach (var unit in UnitGroup.Units)
            {
                Positions[unit] = unit.GroundPosition;
            }
        }

        /// <summary>
        /// Looks up Positions for each current member, so every member needs an entry from the last
        /// SeavePositions.
        /// </summary>
        private void RestorePositions()
        {
            foreach (var unit in UnitGroup.Units)
            {
                unit.Move(Positions[unit]);
            }
        }

        /// <summary>
        /// True when the leader is alive and at least one member is alive; a dead leader ends the
        /// group even if guards remain. Example: leader alive and three guards with two dead gives
        /// true.
        /// </summary>
        private bool GroupAlive()
        {
            if (Leader.IsDead())
            {
                return false;
            }
            var canContinue = false;
            foreach (var unit in UnitGroup.Units)
            {
                if (unit.IsDead())
                {
                    continue;
                }
                canContinue = true;
                break;
            }
            return canContinue;
        }

        /// <summary>
        /// Skips dead members and the leader, and returns false at the first guard whose State is
        /// not its StateIdle. It returns true when no such guard is found, including when every
        /// guard is dead.
        /// </summary>
        private bool IsAllIdle()
        {
            var canContinue = true;
            foreach (var unit in UnitGroup.Units)
            {
                if (unit.IsDead() || unit == Leader)
                {
                    continue;
                }
                var behaviour = GuardBehaviours[unit];
                if (behaviour.State != behaviour.StateIdle) {
                    canContinue = false;
                    break;
                }
            }
            return canContinue;
        }

        private IUnit Target { get; set; }

        private Vector3 MovePoint { get; set; }

        private Vector3 AggroPoint { get; set; }
    }
}
