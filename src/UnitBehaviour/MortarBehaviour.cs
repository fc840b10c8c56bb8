/*
 * Drives a mortar unit through a set of state objects that are built once in Awake and then
 * reused. Orders and mover events are stored on the behaviour and then forwarded to the current
 * State. The state reads Target, MovePoint and AggroPoint back from here and assigns the next
 * State itself. Update calls the current state every frame. Death forces StateDead and defers the
 * health death until the death animation completes.
 */
using Mars.UnitBehaviour.Mortar;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class MortarBehaviour : UnitBehaviour, IUnitBehaviour
    {
        public IUnit Target { get; set; }
        public Vector3 MovePoint { get; set; }
        public Vector3 AggroPoint { get; set; }

        public State State { get; set; }

        public StateIdle StateIdle { get; private set; }
        public StateMoving StateMoving { get; private set; }
        public StateAggroMoving StateAggroMoving { get; private set; }
        public StateAggroChasing StateAggroChasing { get; private set; }
        public StateChasing StateChasing { get; private set; }
        public StateAttacking StateAttacking { get; private set; }
        public StateAggroAttacking StateAggroAttacking { get; private set; }
        public StateDead StateDead { get; private set; }
        public StateSwitchToMobile StateSwitchToMobile { get; private set; }
        public StateSwitchToStationary StateSwitchToStationary { get; private set; }
        public StateAttackWaiting StateAttackWaiting { get; private set; }
        public StateAggroAttackWaiting StateAggroAttackWaiting { get; private set; }

        /// <summary>
        /// Each state keeps a reference to this behaviour, so all states share its Target, points
        /// and components. Switching state only reassigns State, and no new objects are created.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            StateIdle = new StateIdle(this);
            StateMoving = new StateMoving(this);
            StateAggroMoving = new StateAggroMoving(this);
            StateAggroChasing = new StateAggroChasing(this);
            StateChasing = new StateChasing(this);
            StateAttacking = new StateAttacking(this);
            StateAggroAttacking = new StateAggroAttacking(this);
            StateDead = new StateDead(this);
            StateSwitchToMobile = new StateSwitchToMobile(this);
            StateSwitchToStationary = new StateSwitchToStationary(this);
            StateAttackWaiting = new StateAttackWaiting(this);
            StateAggroAttackWaiting = new StateAggroAttackWaiting(this);
            State = StateIdle;
        }

        /// <summary>
        /// Each enable resets the unit to idle, whatever state it had before.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            State = StateIdle;
            Animator.Idle();
            // Undoes the kinematic, collision-free setup that PrepareForDeath applies. If there is
            // no rigidbody, this step is skipped.
            if (rigidbody == null) return;
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }

        /// <summary>
        /// Per-frame logic lives entirely in the current state's OnUpdate.
        /// </summary>
        protected void Update()
        {
            State.OnUpdate();
        }

        /// <summary>
        /// Mover events go to whichever State is current when they fire, so the reaction depends on
        /// the state at that moment.
        /// </summary>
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

        /// <summary>
        /// MovePoint is stored before the state is told. The position is also passed directly,
        /// because StateSwitchToStationary keeps its own copy.
        /// </summary>
        public override void Move(Vector3 position)
        {
            MovePoint = position;
            State.Move(position);
        }

        public override void AggressiveMove(Vector3 position)
        {
            AggroPoint = position;
            State.MoveAgressive();
        }

        public override void Attack(IUnit target)
        {
            // Ignores targets whose movement area shares no flag with this unit's weapon area. For
            // example, with WeaponArea = 1 and MovementArea = 2, 1 & 2 = 0, so the order is
            // dropped and Target is left unchanged.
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

        /// <summary>
        /// Raised by the weapon's HasFired event and used only for the shot animation and sound.
        /// </summary>
        public void OnShot()
        {
            Animator.Shot();
            Sound.Shot();
        }

        public override void AggressiveMove(IRoute route)
        {

        }

        public override void ToggleMode()
        {

        }

        /// <summary>
        /// StateDead is set first, so later orders and updates do nothing.
        /// </summary>
        protected override void PrepareForDeath()
        {
            State = StateDead;
            Unit.HideMarkers();
            Mover.Stop();
            Attacker.StopAttack();
            Sound.Stop();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            Animator.Die();
            // Health.Die runs once, only after the death animation completes.
            Animator.OnCompleteOnce(() => Health.Die());
        }

        public override void Follow(IUnit target)
        {
        }
    }
}
