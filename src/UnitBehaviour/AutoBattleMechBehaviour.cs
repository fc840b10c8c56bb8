/*
 * Drives a mech unit along a route with random pauses. After each pause the timer takes the next
 * route point and moves there; reaching that point, or getting stuck, schedules another pause. An
 * aggressive move instead ends in Attack on the stored Target once the point is reached or the
 * mover sticks, and Attack schedules the next aggressive leg one to four seconds later. Both kinds
 * of scheduling share the one MoveTimer, which PrepareForDeath clears with SetNOOP. The Set...
 * methods must run before any move, since Move uses Mover, Attacker and MechSound.
 */
using Mars.Animations;
using Mars.GameProperties;
using Mars.Weapons;
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class AutoBattleMechBehaviour : UnitBehaviour, IUnitBehaviour
    {
        /// <summary>
        /// Distance within which Update treats MovePoint as reached; it is passed to
        /// Scanner.IsReachable.
        /// </summary>
        public const float MoveAccuracy = 1f;

        private const float ShotDuration = 4f;
        /// <summary>
        /// Upper bound in seconds of the random pause in WaitBeforeMove; the lower bound is 1.
        /// </summary>
        private const float WaitDuration = 8f;
        /// <summary>
        /// Source of points for both MoveNextPoint and MoveAggressiveNextPoint; only
        /// AggressiveMove(IRoute) sets it.
        /// </summary>
        private IRoute Route;

        /// <summary>
        /// Idle and Attack wait for MoveTimer to fire; Move and MoveAggressive are polled for
        /// arrival in Update.
        /// </summary>
        private enum State
        {
            Idle,
            Attack,
            Move,
            MoveAggressive,
        }

        private MechSound MechSound;
        private MechAnimator MechAnimator;
        private State CurrentState;
        /// <summary>
        /// One-shot timer bound to this game object; it carries both the pause after arrival and
        /// the resume after an attack.
        /// </summary>
        private UpdateTimer MoveTimer;

        public IUnit Target { get; set; }
        public Vector3 MovePoint { get; set; }
        public Vector3 AggroPoint { get; set; }
        public AttackRadius AttackRadius { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            AttackRadius = UnitProperties.Get<AttackRadius>(this);
            MoveTimer = new UpdateTimer(gameObject);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            Animator.Idle();
            // Without a rigidbody, OnEnable only resets the animation. Otherwise it restores the
            // physics that PrepareForDeath made kinematic and collision-free.
            if (rigidbody == null)
            {
                return;
            }

            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }

        protected void Update()
        {
            // Dead or dying units stop polling, so an arrival cannot restart the route after
            // PrepareForDeath.
            if (IsDead() || IsDying())
            {
                return;
            }

            switch (CurrentState)
            {
                case State.Idle: break;
                case State.Attack: break;
                case State.Move:
                    // Arrival within 1 unit starts a 1 to 8 second pause; that pause sets
                    // State.Idle, so this branch fires once per leg.
                    if (Scanner.IsReachable(MovePoint, MoveAccuracy))
                    {
                        WaitBeforeMove();
                    }
                    break;
                case State.MoveAggressive:
                    // On reaching an aggressive point the unit attacks the stored Target; Attack
                    // sets State.Attack, so this also fires once.
                    if (Scanner.IsReachable(MovePoint, MoveAccuracy))
                    {
                        Attack(Target);
                    }
                    break;
            }
        }

        public void SetMechAnimator(MechAnimator animator)
        {
            this.MechAnimator = animator;
            this.MechAnimator.LeftStepCompleted += OnLeftStep;
            this.MechAnimator.RightStepCompleted += OnRightStep;
            base.SetAnimator(animator);
        }

        public void SetMechSound(MechSound sound)
        {
            this.MechSound = sound;
            base.SetSound(sound);
        }

        public override void SetMover(IMover mover)
        {
            base.SetMover(mover);
            // PushStarted and PushStopped reach empty handlers; only HasStuck changes behaviour.
            Mover.PushStarted += OnPushStart;
            Mover.PushStopped += OnPushStop;
            Mover.HasStuck += OnStuck;
        }

        public override void SetAttacker(IWeapon attacker)
        {
            base.SetAttacker(attacker);
            Attacker.HasFired += OnShot;
        }

        /// <summary>
        /// Stops watching and firing and runs toward position; from then on Update polls MovePoint
        /// for arrival.
        /// </summary>
        public override void Move(Vector3 position)
        {
            MovePoint = position;
            Watcher.Stop();
            Animator.Run();
            Mover.Move(MovePoint);
            Attacker.StopAttack();
            MechSound.StopAttack();
            CurrentState = State.Move;
        }

        /// <summary>
        /// Same steps as Move, but it ends in State.MoveAggressive, so arrival or getting stuck
        /// leads to Attack(Target) instead of a pause. The destination goes into MovePoint, which
        /// is what Update checks.
        /// </summary>
        public override void AggressiveMove(Vector3 position)
        {
            MovePoint = position;
            Watcher.Stop();
            Animator.Run();
            Mover.Move(MovePoint);
            Attacker.StopAttack();
            MechSound.StopAttack();
            CurrentState = State.MoveAggressive;
        }

        /// <summary>
        /// Stores the route and begins with a pause; the first point is taken only when the 1 to 8
        /// second timer fires.
        /// </summary>
        public override void AggressiveMove(IRoute route)
        {
            Route = route;
            WaitBeforeMove();
        }

        /// <summary>
        /// Stops moving and fires at target, then takes the next route point as an aggressive move
        /// after a random delay, whatever state the target is in by then. Example: Range returns
        /// 2.5, so MoveAggressiveNextPoint runs 2.5 seconds later.
        /// </summary>
        public override void Attack(IUnit target)
        {
            Target = target;
            Mover.Stop();
            Watcher.Watch(Target);
            Animator.StartAttack();
            this.MechSound.StartAttack();
            Attacker.Target = Target;
            Attacker.StartAttack();

            var time = UnityEngine.Random.Range(1f, 4f);

            MoveTimer.SetOnce(time, () => MoveAggressiveNextPoint());

            CurrentState = State.Attack;
        }

        public void OnPushStart(Vector3 direction)
        {
        }

        public void OnPushStop()
        {
        }

        /// <summary>
        /// Stuck is handled like arrival: in Move the unit pauses, in MoveAggressive it attacks.
        /// </summary>
        public void OnStuck()
        {
            switch (CurrentState)
            {
                case State.Idle: break;
                case State.Attack: break;
                case State.Move:
                    WaitBeforeMove();
                    break;
                case State.MoveAggressive:
                    Attack(Target);
                    break;
            }
        }

        public void OnShot()
        {
            Animator.Shot();
        }

        public override void ToggleMode()
        {

        }

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();

            // Cancels any pending route step so the timer cannot move the dead unit.
            MoveTimer.SetNOOP();
            Mover.Stop();
            Attacker.StopAttack();
            this.MechSound.StopAttack();
            Unit.HideMarkers();
            // Physics goes off so the body no longer collides or gets pushed; OnEnable restores
            // both settings.
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            Animator.Die();
        }

        private void OnLeftStep()
        {
            MechSound.LeftStep();
        }

        private void OnRightStep()
        {
            MechSound.RightStep();
        }

        private void WaitBeforeMove()
        {
            // WaitDuration is a float, so the literal 1 selects the float overload and the pause
            // is any value from 1 to 8 seconds, e.g. 3.7.
            var time = UnityEngine.Random.Range(1, WaitDuration);

            // When the pause ends, the next route point is taken as a plain move.
            MoveTimer.SetOnce(time, () => MoveNextPoint());

            Mover.Stop();
            Animator.Idle();
            MechSound.StopAttack();

            CurrentState = State.Idle;
        }

        private void MoveNextPoint()
        {
            Vector3 point;

            // If the route yields no point, the unit stays in its current state; after a pause
            // that state is Idle.
            if (Route.GetNextPoint(out point))
            {
                Move(point);
            }
        }

        private void MoveAggressiveNextPoint()
        {
            Vector3 point;

            // If no point is left after an attack, CurrentState stays Attack and the weapon keeps
            // firing.
            if (Route.GetNextPoint(out point))
            {
                AggressiveMove(point);
            }
        }

        public override void Follow(IUnit target)
        {
            throw new NotImplementedException();
        }
    }
}
