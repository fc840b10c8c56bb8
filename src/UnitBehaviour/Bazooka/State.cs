/*
 * Holds the states of a bazooka unit's state machine. Each subclass keeps the owning
 * BazookaBehaviour and responds to three kinds of input: the commands Move, MoveAgressive and
 * Attack, the mover's push and stuck events, and the per-frame OnUpdate. It acts through AI's
 * Mover, Watcher, Animator and Attacker, then assigns AI.State one of the shared instances.
 * Target, MovePoint and AggroPoint live on AI and are set by BazookaBehaviour before a command
 * reaches the state. The plain states end in Idle when a target is lost. The aggro states return
 * toward AggroPoint instead, and StateAggroMoving scans the wider aggro range along the way.
 */
using Mars.Animations;
using System;
using UnityEngine;

namespace Mars.UnitBehaviour.Bazooka
{
    /// <summary>
    /// Commands arrive after the new Target, MovePoint or AggroPoint is stored on AI. The push and
    /// stuck callbacks come from the mover, and OnUpdate runs once per frame.
    /// </summary>
    public abstract class State
    {
        public abstract void Move();
        public abstract void MoveAgressive();
        public abstract void Attack();

        public abstract void OnPushStart(Vector3 direction);
        public abstract void OnPushStop();
        public abstract void OnStuck();

        public abstract void OnUpdate();

        protected Action SwitchAndAttack;
        protected Action SwitchAndAggroAttack;
    }

    public class StateAggroAttackWaiting : State
    {
        /// <summary>
        /// Seconds to wait with nothing in attack range before heading back to AggroPoint.
        /// </summary>
        private const float WaitingTime = 2;

        private BazookaBehaviour AI;
        /// <summary>
        /// Frame time accumulated while waiting. Every exit resets it to 0 because the instance is
        /// shared and reused, so each new visit starts a fresh 2 second wait.
        /// </summary>
        private float ElapsedTime;

        public StateAggroAttackWaiting(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Watcher.Stop();
            AI.Mover.Move(AI.AggroPoint);
            ElapsedTime = 0;
            AI.State = AI.StateAggroMoving;
        }

        /// <summary>
        /// An Attack command while waiting always chases, even if the target is already close;
        /// StateChasing starts firing once the target is within aim range.
        /// </summary>
        public override void Attack()
        {
            AI.Attacker.StopAttack();
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Re-scans every frame. Firing resumes without a new Animator.StartAttack, because
            // StateAggroAttacking leaves the attack animation running when it switches here.
            AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAttackRange();
            if (AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAggroAttacking;
            }
            else
            {
                // Example: at 60 fps deltaTime is about 0.0167, so the check against 2 seconds
                // passes after about 121 frames without a target.
                ElapsedTime += Time.deltaTime;
                if (ElapsedTime > WaitingTime)
                {
                    AI.Attacker.StopAttack();
                    AI.Animator.StopAttack();
                    AI.Mover.Move(AI.AggroPoint);
                    AI.Watcher.Stop();
                    AI.Animator.Run();
                    ElapsedTime = 0;
                    AI.State = AI.StateAggroMoving;
                }
            }
        }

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
    }

    public class StateAggroAttacking : State
    {
        private BazookaBehaviour AI;

        public StateAggroAttacking(BazookaBehaviour ai)
        {
            AI = ai;
        }
        
        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        /// <summary>
        /// The command is ignored, but the caller has already updated AggroPoint, so later
        /// fallbacks through StateAggroAttackWaiting head to the new point.
        /// </summary>
        public override void MoveAgressive()
        {
        }

        public override void Attack()
        {
            // Same target as the weapon already has: switch to the plain attack chain without
            // interrupting fire, so losing the target later ends in Idle instead of on the aggro
            // route.
            if (AI.Target == AI.Attacker.Target)
            {
                AI.State = AI.StateAttacking;
            }
            else
            {
                AI.Animator.StopAttack();
                AI.Attacker.StopAttack();
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateChasing;
            }
        }

        public override void OnUpdate()
        {
            // A live target out of attack range is chased in StateAggroChasing. A null or dead
            // target leads to the 2 second wait. A live target in range keeps this state.
            if (!AI.Target.IsNullOrNotAlive() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateAggroChasing;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                AI.Attacker.StopAttack();
                AI.Watcher.Stop();
                AI.State = AI.StateAggroAttackWaiting;
            }
        }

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
    }

    public class StateAggroChasing : State
    {
        private BazookaBehaviour AI;

        public StateAggroChasing(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Firing starts once a live target is within aim range; the animator gets the target's
            // movement area before the attack animation starts.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.StartAttack();
                AI.State = AI.StateAggroAttacking;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                // Lost target: the unit resumes its way to AggroPoint.
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.State = AI.StateAggroMoving;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// Stuck while chasing: the unit gives up the target and heads back to AggroPoint.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }
    }
    
    public class StateAggroMoving : State
    {
        private BazookaBehaviour AI;

        public StateAggroMoving(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        /// <summary>
        /// Stays in this state; only the mover is redirected to the newly stored AggroPoint.
        /// </summary>
        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Target is overwritten every frame and becomes null when nothing is in aggro range.
            AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAggroRange();
            if (AI.Target != null)
            {
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Attacker.Target = AI.Target;
                AI.State = AI.StateAggroChasing;
            }
            // Arrival at AggroPoint within BazookaBehaviour.MoveAccuracy (0.1) ends the aggressive
            // move in Idle, where attack-range scanning goes on.
            if (AI.Scanner.IsReachable(AI.AggroPoint, BazookaBehaviour.MoveAccuracy))
            {
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.Animator.Idle();
                AI.State = AI.StateIdle;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// Stuck on the way: the unit idles where it is, and Idle keeps scanning attack range.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }
    }

    public class StateAttackWaiting : State
    {
        private const float WaitingTime = 2;

        private BazookaBehaviour AI;
        private float ElapsedTime;

        public StateAttackWaiting(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Watcher.Stop();
            AI.Mover.Move(AI.AggroPoint);
            ElapsedTime = 0;
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.StopAttack();
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Works like the aggro variant, but a timeout leaves the unit idle where it stands
            // instead of resuming a route.
            AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAttackRange();
            if (AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAttacking;
            }
            else
            {
                ElapsedTime += Time.deltaTime;
                if (ElapsedTime > WaitingTime)
                {
                    // The attack animation that StateAttacking left running is stopped only on
                    // timeout.
                    AI.Animator.StopAttack();
                    ElapsedTime = 0;
                    AI.State = AI.StateIdle;
                }
            }
        }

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
    }

    public class StateAttacking : State
    {
        private BazookaBehaviour AI;

        public StateAttacking(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        /// <summary>
        /// Switches to the aggro chain without interrupting fire; once the target is lost, the
        /// fallback goes through StateAggroAttackWaiting to AggroPoint.
        /// </summary>
        public override void MoveAgressive()
        {
            AI.State = AI.StateAggroAttacking;
        }

        public override void Attack()
        {
            // A repeated Attack on the current target changes nothing.
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }

            AI.Attacker.StopAttack();
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Target out of attack range: the unit stops firing and waits up to 2 seconds for
            // something in range.
            if (!AI.Target.IsNullOrNotAlive() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Watcher.Stop();
                AI.State = AI.StateAttackWaiting;
            }

            // Health < DeferredDamage means the damage already fired at the target, added in
            // BazookaBehaviour.OnShot, will kill it, so a new target is picked now. Example: with
            // Health 30 and two shots of 20, DeferredDamage is 40 and the unit retargets.
            if (AI.Target.IsNullOrNotAlive() || AI.Target.Health < AI.Target.DeferredDamage)
            {
                AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAttackRange();
                if (AI.Target != null)
                {
                    AI.Watcher.Watch(AI.Target);
                    AI.Attacker.Target = AI.Target;
                    AI.Attacker.StartAttack();
                }
                else
                {
                    AI.Attacker.StopAttack();
                    AI.Watcher.Stop();
                    AI.State = AI.StateAttackWaiting;
                }
            }
        }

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
    }

    public class StateChasing : State
    {
        private BazookaBehaviour AI;

        public StateChasing(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            // Already following this target: nothing to do. A new target is followed without
            // changing state.
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }

            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
        }

        public override void OnUpdate()
        {
            // Once a live target is within aim range, the unit stops, faces it and fires.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                // Lost target: the unit idles at its current spot.
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.State = AI.StateIdle;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// Stuck ends the chase; Idle then keeps scanning attack range.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }
    }

    /// <summary>
    /// Assigned by PrepareForDeath so that commands, mover callbacks and frame updates all do
    /// nothing.
    /// </summary>
    public class StateDead : State
    {
        private BazookaBehaviour AI;

        public StateDead(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
        }

        public override void MoveAgressive()
        {
        }

        public override void Attack()
        {
        }

        public override void OnUpdate()
        {
        }

        public override void OnPushStart(Vector3 direction)
        {
        }

        public override void OnPushStop()
        {
        }

        public override void OnStuck()
        {
        }
    }

    public class StateIdle : State
    {
        private BazookaBehaviour AI;

        public StateIdle(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Idle units pick up anything in attack range every frame and fire without moving.
            AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAttackRange();
            if (AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
            }
        }

        /// <summary>
        /// Being pushed while idle plays the run animation and faces the push direction; OnPushStop
        /// reverts both.
        /// </summary>
        public override void OnPushStart(Vector3 direction)
        {
            AI.Animator.Run();
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Animator.Idle();
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
        }
    }

    public class StateMoving : State
    {
        private BazookaBehaviour AI;

        public StateMoving(BazookaBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            // A new move point while already moving only retargets the mover.
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // BazookaBehaviour.MoveAccuracy is 0.1, a tighter arrival check than the mech's 1.
            if (AI.Scanner.IsReachable(AI.MovePoint, BazookaBehaviour.MoveAccuracy))
            {
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.Animator.Idle();
                AI.State = AI.StateIdle;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// Stuck: the unit gives up the move and idles in place.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }
    }
}
