/*
 * Holds a mortar that is switching into its stationary mode, and records what to do once that
 * switch finishes. Move, MoveAgressive and Attack each replace OnComplete with a handler, and
 * Complete runs whichever handler is held when it is called. Each of the three command handlers
 * puts the unit back into mobile mode, stops the attack animation and the watcher, then arms
 * StateSwitchToMobile. When the animator next completes, the unit starts running to the move point
 * or the aggro point, or after the target.
 */
using System;
using UnityEngine;

namespace Mars.UnitBehaviour.Mortar
{
    public class StateSwitchToStationary : State
    {
        protected MortarBehaviour AI;
        /// <summary>
        /// Set by Move and read later by OnStartMove, so the destination survives the two-stage
        /// switch. Aggressive moves read AI.AggroPoint instead.
        /// </summary>
        private Vector3 MovePosition;
        /// <summary>
        /// Defaults to a no-op, so Complete does nothing before an order arrives. Only the last
        /// order counts: Move followed by Attack leaves OnAttack here, although MovePosition has
        /// still been updated.
        /// </summary>
        public Action OnComplete = () => { };
        private Action OnMove;
        private Action OnMoveAggressive;
        private Action OnAttack;
        private Action OnStartMove;
        private Action OnStartMoveAggressive;
        private Action OnStartAttackMoving;

        public StateSwitchToStationary(MortarBehaviour ai)
        {
            AI = ai;
            OnMove = () =>
            {
                AI.Animator.SwitchMode(UnitModes.Mobile);
                AI.Animator.StopAttack();
                AI.Watcher.Stop();
                // Second stage: the follow-up run is chained into StateSwitchToMobile, and the
                // animator's next completion triggers it once.
                AI.StateSwitchToMobile.OnComplete = OnStartMove;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                AI.State = AI.StateSwitchToMobile;
            };
            OnMoveAggressive = () =>
            {
                AI.Animator.SwitchMode(UnitModes.Mobile);
                AI.Animator.StopAttack();
                AI.Watcher.Stop();
                AI.StateSwitchToMobile.OnComplete = OnStartMoveAggressive;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                AI.State = AI.StateSwitchToMobile;
            };
            OnAttack = () =>
            {
                AI.State = AI.StateSwitchToMobile;
                AI.Animator.SwitchMode(UnitModes.Mobile);
                AI.Animator.StopAttack();
                AI.Watcher.Stop();
                AI.StateSwitchToMobile.OnComplete = OnStartAttackMoving;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
            };

            // Runs only after the switch to mobile completes. It follows the current AI.Target and
            // hands control to StateChasing.
            OnStartAttackMoving = () =>
            {
                AI.Animator.Run();
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.State = AI.StateChasing;

            };
            OnStartMove = () =>
            {
                AI.Animator.Run();
                AI.Mover.Move(MovePosition);
                AI.Watcher.Stop();
                AI.State = AI.StateMoving;
            };
            OnStartMoveAggressive = () =>
            {
                AI.Animator.Run();
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.State = AI.StateAggroMoving;
            };
        }

        /// <summary>
        /// Runs the handler currently held in OnComplete.
        /// </summary>
        public void Complete()
        {
            OnComplete();
        }

        public override void Move(Vector3 position)
        {
            MovePosition = position;
            OnComplete = OnMove;
        }

        public override void MoveAgressive()
        {
            OnComplete = OnMoveAggressive;
        }

        public override void Attack()
        {
            OnComplete = OnAttack;
        }

        public override void OnUpdate()
        {
        }

        public override void OnPushStart(Vector3 direction)
        {
        }

        /// <summary>
        /// Clears any watcher direction when a push ends; push start and stuck events are ignored
        /// during the switch.
        /// </summary>
        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
        }
    }
}
