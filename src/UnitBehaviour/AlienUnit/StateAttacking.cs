/*
 * Drives an alien unit that is firing at its target in the plain attack mode. Each update either
 * sends the unit back to chasing when a live target has left attack range, or sends it to idle
 * when IsNullOrNotAlive reports the target gone. Follow, Move and Attack orders first shut down
 * the weapon, its sound and the attack animation before handing control to the next state.
 */
using Mars.GameProperties;
using Mars.Weapons;
using Mars.UnitBehaviour;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateAttacking : State
    {
        private AlienUnitBehaviour AI;

        public StateAttacking(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
            Stop();
            AI.Animator.Run();
            
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateFollowing;
        }

        public override void Move()
        {
            Stop();
            AI.Animator.Run();
            
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        /// <summary>
        /// Switches to the aggro attacking state without calling Stop, so the weapon, sound and
        /// attack animation keep running.
        /// </summary>
        public override void MoveAggressive()
        {
            AI.State = AI.StateAggroAttacking;
        }

        public override void Attack()
        {
            // An Attack order for the target already under fire is a no-op. A different target
            // stops the attack and goes back to chasing, which fires again only once the new
            // target is in aim range.
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }

            AI.Attacker.StopAttack();
            AI.Sound.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // The return stops the second check from running in the same call after the state has
            // already changed.
            if (!AI.Target.IsNullOrNotAlive() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                Stop();
                AI.Animator.Run();
                
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.State = AI.StateChasing;
                return;
            }

            if (AI.Target.IsNullOrNotAlive())
            {
                Stop();
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.State = AI.StateIdle;
            }
        }

        /// <summary>
        /// Teardown shared by Follow, Move and OnUpdate. Attack repeats the same three calls
        /// inline.
        /// </summary>
        private void Stop()
        {
            AI.Attacker.StopAttack();
            AI.Sound.StopAttack();
            AI.Animator.StopAttack();
        }

        /// <summary>
        /// Only the leg animation changes while pushed, so the attack animation is left playing.
        /// </summary>
        public override void OnPushStart(Vector3 direction)
        {
            AI.Animator.LegsRun();
        }

        public override void OnPushStop()
        {
            AI.Animator.LegsIdle();
        }

        public override void OnStuck()
        {
        }

        public override void MoveAggressive(IRoute route)
        {
        }
    }
}
