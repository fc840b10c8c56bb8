/*
 * A bazooka unit whose behaviour lives in the State objects from Bazooka/State.cs. Awake creates
 * each state once, and every command, mover event and frame update is passed on to whichever state
 * State holds. The public commands first store their argument (MovePoint, AggroPoint, Target), and
 * the state then reads it back. OnShot adds each shot's damage to the target's DeferredDamage,
 * which StateAttacking uses to retarget early. Death switches to StateDead, stops movement, fire
 * and sound, and calls Health.Die once the death animation completes.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour.Bazooka;
using Mars.Weapons;
using System;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class BazookaBehaviour : UnitBehaviour, IUnitBehaviour
    {
        /// <summary>
        /// Arrival tolerance used by StateMoving and StateAggroMoving.
        /// </summary>
        public const float MoveAccuracy = 0.1f;

        public IUnit Target { get; set; }

        public Vector3 MovePoint { get; set; }

        public Vector3 AggroPoint { get; set; }

        public AttackRadius AttackRadius { get; private set; }

        private Damage Damage;

        /// <summary>
        /// The states assign this themselves, and every handler here calls through it, so it must
        /// not be null after Awake.
        /// </summary>
        public State State { get; set; }

        public StateIdle StateIdle { get; private set; }

        public StateDead StateDead { get; private set; }

        public StateMoving StateMoving { get; private set; }

        public StateAggroMoving StateAggroMoving { get; private set; }

        public StateAggroChasing StateAggroChasing { get; private set; }

        public StateChasing StateChasing { get; private set; }

        public StateAttacking StateAttacking { get; private set; }

        public StateAttackWaiting StateAttackWaiting { get; private set; }

        public StateAggroAttacking StateAggroAttacking { get; private set; }

        public StateAggroAttackWaiting StateAggroAttackWaiting { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            Damage = UnitProperties.Get<Damage>(this);
            AttackRadius = UnitProperties.Get<AttackRadius>(this);

            StateIdle = new StateIdle(this);
            StateMoving = new StateMoving(this);

            StateAggroMoving = new StateAggroMoving(this);
            StateAggroChasing = new StateAggroChasing(this);
            StateAggroAttacking = new StateAggroAttacking(this);
            StateAggroAttackWaiting = new StateAggroAttackWaiting(this);

            StateChasing = new StateChasing(this);
            StateAttacking = new StateAttacking(this);
            StateAttackWaiting = new StateAttackWaiting(this);

            StateDead = new StateDead(this);

            State = StateIdle;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Reset on each enable so that a unit enabled again after death does not stay in
            // StateDead.
            State = StateIdle;
            Animator.Idle();

            if (rigidbody == null)
            {
                return;
            }

            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }

        protected void Update()
        {
            // No dead check is needed here, because StateDead.OnUpdate does nothing.
            State.OnUpdate();
        }

        public override void SetMover(IMover mover)
        {
            base.SetMover(mover);
            Mover.PushStarted += OnPushStart;
            Mover.PushStopped += OnPushStop;
            Mover.HasStuck += OnStuck;
        }

        public override void SetAttacker(IWeapon attacker)
        {
            base.SetAttacker(attacker);
            Attacker.HasFired += OnShot;
        }

        public override void Move(Vector3 position)
        {
            MovePoint = position;
            State.Move();
        }

        public override void AggressiveMove(Vector3 position)
        {
            AggroPoint = position;
            State.MoveAgressive();
        }

        public override void AggressiveMove(IRoute route)
        {
        }

        public override void ToggleMode()
        {
        }

        public override void Attack(IUnit target)
        {
            // WeaponArea and MovementArea are combined bitwise, and a result of 0 means no shared
            // area, so the command is dropped and Target is left unchanged. Example: weapon 0b01
            // and target 0b10 give 0.
            if ((Unit.WeaponArea & target.MovementArea) == 0)
            {
                return;
            }

            Target = target;
            State.Attack();
        }

        public void OnPushStart(Vector3 direction)
        {
            State.OnPushStart(direction);
        }

        public void OnPushStop()
        {
            State.OnPushStop();
        }

        public void OnStuck()
        {
            State.OnStuck();
        }

        public void OnShot()
        {
            // Damage is cast to float. A null or dead target gets no bookkeeping, but the shot
            // still animates and plays its sound.
            if (!Target.IsNullOrNotAlive())
            {
                Target.DeferredDamage += (float)Damage;
            }
            Animator.Shot();
            Sound.Shot();
        }

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();

            State = StateDead;
            Mover.Stop();
            Attacker.StopAttack();
            Sound.Stop();
            Unit.HideMarkers();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            Animator.Die();

            // Health.Die waits until the death animation completes, and the callback runs once.
            Animator.OnCompleteOnce(() =>
            {
                Health.Die();
            });
        }

        public override void Follow(IUnit target)
        {
            throw new NotImplementedException();
        }
    }
}
