/*
 * Implements the mortar unit's behaviour as state objects. Each holds its MortarBehaviour and
 * reacts to the Move, MoveAgressive and Attack commands and to push, stuck and per-frame events. A
 * state acts by driving the behaviour's Animator, Mover, Watcher and Attacker, reads the shared
 * Target, MovePoint and AggroPoint, and then replaces AI.State. Changes between moving and firing
 * go through a switch state: the current state starts a mode animation, stores the follow-up in
 * the switch state's OnComplete, and registers its Complete with Animator.OnCompleteOnce. Aggro
 * states pick their own targets and head to AggroPoint, while plain states follow orders and fall
 * back to Idle.
 */
using System;
using UnityEngine;

namespace Mars.UnitBehaviour.Mortar
{
    /// <summary>
    /// Every subclass answers the same commands and events, and the active instance is the one
    /// stored in AI.State.
    /// </summary>
    public abstract class State
    {
        protected Action SwitchAndAttack;
        protected Action SwitchAndAggroAttack;

        public abstract void Move(Vector3 position);
        public abstract void MoveAgressive();
        public abstract void Attack();
        public abstract void OnPushStart(Vector3 direction);
        public abstract void OnPushStop();
        public abstract void OnStuck();
        public abstract void OnUpdate();
    }

    /// <summary>
    /// Deployed state entered after an aggro target is lost. It keeps scanning the attack range for
    /// up to WaitingTime seconds before packing up.
    /// </summary>
    public class StateAggroAttackWaiting : State
    {
        const float WaitingTime = 2f;

        MortarBehaviour AI;

        /// <summary>
        /// Seconds spent without a target. It is reset to 0 on every exit, so the next visit starts
        /// a fresh wait.
        /// </summary>
        float ElapsedTime;

        public StateAggroAttackWaiting(MortarBehaviour ai) { AI = ai; }

        public override void Move(Vector3 position)
        {
            AI.Animator.StopAttack();
            // The move after packing up reads AI.MovePoint, not position.
            AI.StateSwitchToMobile.OnComplete = AI.StateSwitchToMobile.MoveCommand;
            AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
            ElapsedTime = 0;
            AI.State = AI.StateSwitchToMobile;
        }

        public override void MoveAgressive()
        {
            AI.Animator.StopAttack();
            AI.StateSwitchToMobile.OnComplete = AI.StateSwitchToMobile.MoveAggressiveCommand;
            AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
            ElapsedTime = 0;
            AI.State = AI.StateSwitchToMobile;
        }
        
        public override void Attack()
        {
            // A target already in range is fired at without redeploying. Otherwise the mortar
            // packs up, and the chase starts once the mobile switch completes.
            if (AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAggroAttacking;
            }
            else
            {
                AI.Animator.StopAttack();
                AI.StateSwitchToMobile.OnComplete = AI.StateSwitchToMobile.AttackCommand;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                ElapsedTime = 0;
                AI.State = AI.StateSwitchToMobile;
            }
        }

        public override void OnUpdate()
        {
            // Target is overwritten every frame with the scan result, so a null result also clears
            // it.
            AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAttackRange();

            if (AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAggroAttacking;
            }
            else if ((ElapsedTime += Time.deltaTime) > WaitingTime)
            {
                AI.Animator.StopAttack();
                AI.StateSwitchToMobile.OnComplete = AI.StateSwitchToMobile.IdleCommand;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                ElapsedTime = 0;
                AI.State = AI.StateSwitchToMobile;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            // While deployed, a push only animates the legs and leaves the watcher's facing
            // unchanged.
            AI.Animator.LegsRun();
        }

        public override void OnPushStop()
        {
            AI.Animator.LegsIdle();
        }
        
        public override void OnStuck() { }
    }
    
    /// <summary>
    /// Firing state entered through aggro behaviour. When the target dies or leaves attack range,
    /// the mortar stays deployed and drops to StateAggroAttackWaiting.
    /// </summary>
    public class StateAggroAttacking : State
    {
        protected MortarBehaviour AI;

        /// <summary>
        /// Follow-up actions for a completed mode switch, created once in the constructor.
        /// </summary>
        Action OnStartMove;
        Action OnStartAttackMoving;
        Action OnStartAggroFollow;
        Action OnAggroMoving;

        /// <summary>
        /// Destination saved by Move and read by OnStartMove once the pack-up animation finishes.
        /// </summary>
        Vector3 MovePosition;

        public StateAggroAttacking(MortarBehaviour ai)
        {
            AI = ai;

            OnStartMove = () => 
            { 
                AI.Animator.Run(); 
                AI.Mover.Move(MovePosition);
                AI.State = AI.StateMoving; 
            };
            OnStartAttackMoving = () =>
            {
                AI.Animator.Run();
                AI.Mover.Follow(AI.Target);
                AI.State = AI.StateChasing; 
            };
            OnStartAggroFollow = () => 
            {
                AI.Animator.Run();
                AI.Mover.Follow(AI.Target);
                AI.State = AI.StateAggroChasing;
            };
            OnAggroMoving = () => 
            {
                AI.Mover.Move(AI.AggroPoint);
                AI.Animator.Run();
                AI.State = AI.StateAggroMoving;
            };
        }

        public override void Move(Vector3 position)
        {
            MovePosition = position;
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Watcher.Stop();
            AI.StateSwitchToMobile.OnComplete = OnStartMove;
            AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
            AI.State = AI.StateSwitchToMobile;
        }

        public override void MoveAgressive()
        {
            //NOOP, chase mode is already on
        }

        public override void Attack()
        {
            // Repeating an attack on the current target hands control to the plain StateAttacking,
            // with no animation.
            if (AI.Target == AI.Attacker.Target) 
            {
                AI.State = AI.StateAttacking;
            }
            else if (AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.State = AI.StateAttacking;
            }
            else
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Watcher.Stop();
                AI.StateSwitchToMobile.OnComplete = OnStartAttackMoving;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                AI.State = AI.StateSwitchToMobile;
            }
        }

        public override void OnUpdate()
        {
            // IsNullOrNotAlive is tested first, so the range check only runs on a living target.
            if (AI.Target.IsNullOrNotAlive() || !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Watcher.Stop();
                AI.State = AI.StateAggroAttackWaiting;
                
            }
        }

        public override void OnPushStart(Vector3 direction) { }
        public override void OnPushStop( ) { }

        public override void OnStuck() { }
    }

    /// <summary>
    /// Chase of a target picked by StateAggroMoving. The mortar deploys once the target is in aim
    /// range and heads back to AggroPoint if the target is lost.
    /// </summary>
    public class StateAggroChasing : State
    {
        protected MortarBehaviour AI;

        Action OnStartAttack;

        public StateAggroChasing(MortarBehaviour ai) 
        {
            AI = ai;
            // Runs after the stationary switch completes and starts the weapon and the attack
            // animation together. StateChasing, by contrast, waits for a second animation.
            OnStartAttack = () =>
            {
                AI.Attacker.StartAttack();
                AI.Animator.StartAttack();
                AI.State = AI.StateAggroAttacking; 
            };
        }

        public override void Move(Vector3 position) 
        {
            AI.Mover.Move(position);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }
        
        /// <summary>
        /// An explicit attack order turns the aggro chase into a plain chase of AI.Target.
        /// </summary>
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
            // A living target outside aim range leaves the state unchanged, so the mover keeps
            // following it.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.State = AI.StateSwitchToStationary;
                AI.Attacker.Target = AI.Target;
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchMode(UnitModes.Stationary);
                AI.StateSwitchToStationary.OnComplete = OnStartAttack;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToStationary.Complete);
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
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

        public override void OnStuck()
        {
            // Being stuck while chasing drops the target and sends the mortar back toward
            // AggroPoint.
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }
    }

    /// <summary>
    /// Heads to AggroPoint while scanning the aggro range each frame, and switches to chasing as
    /// soon as a target appears.
    /// </summary>
    public class StateAggroMoving : State
    {
        protected MortarBehaviour AI;
        

        public StateAggroMoving(MortarBehaviour ai) 
        {
            AI = ai;
        }

        public override void Move(Vector3 position)
        {
            AI.Mover.Move(position);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            // Re-issues the move to the current AggroPoint without changing state.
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
            // Picks at random among targets in aggro range rather than attack range, so the mortar
            // first walks toward the target and deploys later.
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();

            if(AI.Target != null)
            {
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Attacker.Target = AI.Target;
                AI.State = AI.StateAggroChasing;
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

        public override void OnStuck()
        {
            // Being stuck ends the aggro move in Idle, where the mortar reacts only to targets in
            // attack range.
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }
    }

    /// <summary>
    /// Deployed state entered after an ordered target is lost. It waits like the aggro version but
    /// uses its own follow-up actions and times out to Idle.
    /// </summary>
    public class StateAttackWaiting : State
    {
        const float WaitingTime = 2f;

        MortarBehaviour AI;

        float ElapsedTime;

        /// <summary>
        /// Follow-ups for the mobile switch. OnMove reads AI.MovePoint, not the argument passed to
        /// Move.
        /// </summary>
        Action OnMoveAggressive;
        Action OnMove;
        Action OnIdle;

        public StateAttackWaiting(MortarBehaviour ai) 
        {
            AI = ai;
            OnMoveAggressive = () =>
            {
                AI.Animator.Run();
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.State = AI.StateAggroMoving;
            };
            OnMove = () =>
            {
                AI.Animator.Run();
                AI.Mover.Move(AI.MovePoint);
                AI.Watcher.Stop();
                AI.State = AI.StateMoving;
            };
            OnIdle = () =>
            {
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.State = AI.StateIdle;
            };
        }

        public override void Move(Vector3 position)
        {
            AI.Animator.StopAttack();
            AI.StateSwitchToMobile.OnComplete = OnMove;
            AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
            ElapsedTime = 0;
            AI.State = AI.StateSwitchToMobile;
        }

        public override void MoveAgressive()
        {
            AI.Animator.StopAttack();
            AI.StateSwitchToMobile.OnComplete = OnMoveAggressive;
            AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
            ElapsedTime = 0;
            AI.State = AI.StateSwitchToMobile;
        }
        
        public override void Attack()
        {
            if (AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAttacking;
            }
            else
            {
                // The target is out of range, so the mortar packs up and then chases it through
                // the shared AttackCommand.
                AI.Animator.StopAttack();
                AI.StateSwitchToMobile.OnComplete = AI.StateSwitchToMobile.AttackCommand;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                ElapsedTime = 0;
                AI.State = AI.StateSwitchToMobile;
            }
        }

        public override void OnUpdate()
        {
            AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAttackRange();

            if(AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAttacking;
            }
            else if((ElapsedTime += Time.deltaTime) > WaitingTime)
            {
                AI.Animator.StopAttack();
                AI.StateSwitchToMobile.OnComplete = OnIdle;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                ElapsedTime = 0;
                AI.State = AI.StateSwitchToMobile;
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

        public override void OnStuck() { }
    }

    /// <summary>
    /// Deployed and firing at an ordered target. The mortar stays here while the target lives and
    /// remains in attack range.
    /// </summary>
    public class StateAttacking : State
    {
        protected MortarBehaviour AI;

        Action OnStartMove;
        Action OnStartAttackMoving;
        Action OnIdle;

        Vector3 MovePosition;

        public StateAttacking(MortarBehaviour ai)
        {
            AI = ai;

            OnStartMove = () => 
            { 
                AI.Animator.Run(); 
                AI.Mover.Move(MovePosition);
                AI.State = AI.StateMoving; 
            };
            OnStartAttackMoving = () =>
            {
                AI.Animator.Run();
                AI.Mover.Follow(AI.Target);
                AI.State = AI.StateChasing; 
            };
        }

        public override void Move(Vector3 position)
        {
            MovePosition = position;
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Watcher.Stop();
            AI.StateSwitchToMobile.OnComplete = OnStartMove;
            AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
            AI.State = AI.StateSwitchToMobile;
        }

        public override void MoveAgressive()
        {
            // Only the state changes; the weapon, watcher and animation are left as they are.
            AI.State = AI.StateAggroAttacking;
        }
        
        public override void Attack()
        {
            // The same target needs nothing. A new target in range is swapped in while the mortar
            // stays deployed.
            if (AI.Target == AI.Attacker.Target) return;

            else if (AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
            }
            else
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Watcher.Stop();
                AI.StateSwitchToMobile.OnComplete = OnStartAttackMoving;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToMobile.Complete);
                AI.State = AI.StateSwitchToMobile;
            }
        }

        public override void OnUpdate()
        {
            // Losing the target keeps the mortar deployed in StateAttackWaiting for a short search
            // instead of packing up.
            if (AI.Target.IsNullOrNotAlive() || !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Watcher.Stop();
                AI.State = AI.StateAttackWaiting;
            }
        }

        public override void OnPushStart(Vector3 direction) { }
        public override void OnPushStop() { }
        public override void OnStuck() { }
    }

    /// <summary>
    /// Follows an ordered target while mobile. Once the target is in aim range, the mortar deploys
    /// in two animation steps before firing.
    /// </summary>
    public class StateChasing : State
    {
        protected MortarBehaviour AI;

        Action OnCompleteSwitching;
        Action OnStartAttack;

        public StateChasing(MortarBehaviour ai) 
        { 
            AI = ai;

            // After the mode switch completes, this plays the attack-start animation; when that
            // completes too, OnStartAttack starts the weapon.
            OnCompleteSwitching = () =>
            {
                AI.Animator.StartAttack();
                AI.StateSwitchToStationary.OnComplete = OnStartAttack;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToStationary.Complete);
            };

            OnStartAttack = () =>
            {
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
            };
        }

        public override void Move(Vector3 position) 
        {
            AI.Mover.Move(position);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }
        
        /// <summary>
        /// A different target replaces the current one and the chase goes on in this state.
        /// </summary>
        public override void Attack()
        {
            if (AI.Target == AI.Attacker.Target) return;
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
        }

        public override void OnUpdate()
        {
            // A living target outside aim range is simply followed further.
            if(!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.State = AI.StateSwitchToStationary;
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Animator.SwitchMode(UnitModes.Stationary);
                AI.StateSwitchToStationary.OnComplete = OnCompleteSwitching;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToStationary.Complete);
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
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

        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }
    }

    /// <summary>
    /// Ignores every command and event except OnPushStop, which still stops the watcher.
    /// </summary>
    public class StateDead : State
    {
        protected MortarBehaviour AI;
        
        public StateDead(MortarBehaviour ai) { AI = ai;}

        public override void Move(Vector3 position) { }
        public override void MoveAgressive() { }
        public override void Attack() { }
        public override void OnUpdate() { }
        public override void OnPushStart(Vector3 direction) { }
        public override void OnPushStop() { AI.Watcher.Stop(); }

        public override void OnStuck() { }
    }

    /// <summary>
    /// Mobile and at rest. Each frame it scans the attack range and deploys on its own when a
    /// target is found.
    /// </summary>
    public class StateIdle : State
    {
        protected MortarBehaviour AI;

        Action OnCompleteSwitching;
        Action OnStartAttack;

        public StateIdle(MortarBehaviour ai) 
        { 
            AI = ai;

            OnCompleteSwitching = () =>
            {
                AI.Animator.StartAttack();
                AI.StateSwitchToStationary.OnComplete = OnStartAttack;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToStationary.Complete);
            };

            OnStartAttack = () =>
            {
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
            };
        }

        public override void Move(Vector3 position) 
        {
            // No mode switch is needed here: the mortar is already mobile, so it starts running at
            // once.
            AI.Animator.Run();
            AI.Mover.Move(position);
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
            AI.Target = AI.Scanner.GetPotentiallyAliveTargetInAttackRange();

            if(AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Animator.SwitchMode(UnitModes.Stationary);
                AI.StateSwitchToStationary.OnComplete = OnCompleteSwitching;
                AI.Animator.OnCompleteOnce(AI.StateSwitchToStationary.Complete);
                AI.State = AI.StateSwitchToStationary;
            }
        }

        public override void OnPushStart(Vector3 direction) 
        {
            // Being pushed plays the run animation and faces the push direction, and OnPushStop
            // restores idle.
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

    /// <summary>
    /// Plain move to a commanded point. Unlike StateAggroMoving, it does not scan for targets on
    /// the way.
    /// </summary>
    public class StateMoving : State
    {
        protected MortarBehaviour AI;

        public StateMoving(MortarBehaviour ai) 
        { 
            AI = ai;
        }

        public override void Move(Vector3 position) 
        {
            // A new destination redirects the mover without leaving this state.
            AI.Mover.Move(position);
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
        }
        
        public override void OnPushStart(Vector3 direction) 
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
            // Getting stuck ends the move in Idle rather than retrying it.
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }
    }
    
    /// <summary>
    /// Transitional state while the pack-up animation plays. Commands that arrive meanwhile only
    /// replace OnComplete, so the last one takes effect when Complete is called.
    /// </summary>
    public class StateSwitchToMobile : State
    {
        protected MortarBehaviour AI;

        /// <summary>
        /// Starts as an empty action, so Complete does nothing if it is called before a follow-up
        /// is set.
        /// </summary>
        public Action OnComplete = () => { };

        public StateSwitchToMobile(MortarBehaviour ai)
        {
            AI = ai;

            // Ready-made follow-ups used by the other states. Each issues the mover order and sets
            // the matching next state.
            MoveCommand = () =>
            {
                AI.Animator.Run();
                AI.Mover.Move(AI.MovePoint);
                AI.Watcher.Stop();
                AI.State = AI.StateMoving;
            };

            MoveAggressiveCommand = () =>
            {
                AI.Animator.Run();
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.State = AI.StateAggroMoving;
            };

            AttackCommand = () =>
            {
                AI.Animator.Run();
                AI.Mover.Follow(AI.Target);
                AI.Attacker.Target = AI.Target;
                AI.Watcher.Stop();
                AI.State = AI.StateChasing;
            };

            IdleCommand = () =>
            {
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.State = AI.StateIdle;
            };
        }

        public Action IdleCommand { get; private set; }
        public Action AttackCommand { get; private set; }
        public Action MoveCommand { get; private set; }
        public Action MoveAggressiveCommand { get; private set; }

        /// <summary>
        /// Registered with Animator.OnCompleteOnce by states that start a pack-up. It runs whatever
        /// action OnComplete holds at that moment.
        /// </summary>
        public void Complete() { OnComplete(); }

        public override void Move(Vector3 position)
        {
            // The position is not stored; MoveCommand moves to AI.MovePoint.
            OnComplete = MoveCommand;
        }

        public override void MoveAgressive()
        {
            OnComplete = MoveAggressiveCommand;
        }
        
        public override void Attack()
        {
            OnComplete = AttackCommand;
        }

        public override void OnUpdate()
        {
        }
        
        public override void OnPushStart(Vector3 direction) 
        {
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
        }
    }
}
