/*
 * Runs human units as a state machine of State objects built in Awake. Move, AggressiveMove and
 * Attack first store their point or target on this object and then call the current state. Update
 * and the mover's push and stuck events are forwarded the same way, and the states read and write
 * Target, MovePoint, AggroPoint and State here. OnEnable resets to idle, and PrepareForDeath
 * freezes the unit in StateDead.
 */
namespace Mars.UnitBehaviour
{
    using Mars.UnitBehaviour.HumanUnit;
    using UnityEngine;

    public class HumanUnitBehaviour : UnitBehaviour, IUnitBehaviour
    {
        /// <summary>
        /// Arrival tolerance that the moving states pass to Scanner.IsReachable.
        /// </summary>
        public const float MoveAccuracy = 0.1f;

        /// <summary>
        /// Shared with the states: attack orders set it, and the idle and waiting states overwrite
        /// it with each scan.
        /// </summary>
        public IUnit Target { get; set; }

        public Vector3 MovePoint { get; set; }

        public Vector3 AggroPoint { get; set; }

        #region Mode Settings

        public GameProperties.AttackRadius AttackRadius { get; private set; }

        #endregion

        #region States

        /// <summary>
        /// The current state. Every order and event goes to it, and states switch by assigning one
        /// of the instances below.
        /// </summary>
        public State State { get; set; }

        public StateIdle StateIdle { get; private set; }

        public StateDead StateDead { get; private set; }

        public StateMoving StateMoving { get; private set; }

        public StateAggroMoving StateAggroMoving { get; private set; }

        public StateAggroChasing StateAggroChasing { get; private set; }

        public StateChasing StateChasing { get; private set; }

        public StateAttacking StateAttacking { get; private set; }

        public StateAggroAttacking StateAggroAttacking { get; private set; }

        public StateAttackWaiting StateAttackWaiting { get; private set; }

        public StateAggroAttackWaiting StateAggroAttackWaiting { get; private set; }

        #endregion

        #region MonoBehaviour Run

        protected override void Awake()
        {
            base.Awake();
            AttackRadius = UnitProperties.Get<GameProperties.AttackRadius>(this);
            StateIdle = new StateIdle(this);
            StateMoving = new StateMoving(this);
            StateAggroMoving = new StateAggroMoving(this);
            StateAggroChasing = new StateAggroChasing(this);
            StateAggroAttacking = new StateAggroAttacking(this);
            StateAttackWaiting = new StateAttackWaiting(this);
            StateAggroAttackWaiting = new StateAggroAttackWaiting(this);
            StateChasing = new StateChasing(this);
            StateAttacking = new StateAttacking(this);
            // Each state is created once per unit and reused, so fields such as ElapsedTime live
            // as long as the unit.
            StateDead = new StateDead(this);

            State = StateIdle;
        }

        protected override void OnMissionRun()
        {
            base.OnMissionRun();
            Sound.Idle();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Each time the object is enabled the machine restarts in idle, leaving StateDead
            // behind.
            State = StateIdle;
            Animator.Idle();
            // The idle sound starts here only if the mission has already begun; otherwise
            // OnMissionRun starts it.
            CompositionRoot.GetCurrentMission(mission =>
            {
                if (mission.IsStarted)
                {
                    Sound.Idle();
                }
            });

            // The rigidbody may be absent, and the physics changes made by PrepareForDeath are
            // only undone when it exists.
            if(rigidbody == null)
                return;
            
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }

        protected void Update()
        {
            State.OnUpdate();
        }

        #endregion
        
        #region IUnitBehaviour

        public override void SetMover(IMover mover)
        {
            base.SetMover(mover);
            Mover.PushStarted += OnPushStart;
            Mover.PushStopped += OnPushStop;
            Mover.HasStuck += OnStuck;
        }

        public override void SetAttacker(Weapons.IWeapon attacker)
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

        public override void Attack(IUnit target)
        {
            // Orders on targets the weapon cannot reach are dropped. MovementArea must share a bit
            // with Unit.WeaponArea; for example, a weapon area of 1 and a target area of 2 give 1
            // & 2 = 0, so the order is ignored.
            if ((Unit.WeaponArea & target.MovementArea) == 0)
            {
                return;
            }
            // Target is stored before the state runs because the states' Attack methods read
            // AI.Target.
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

        public virtual void OnShot()
        {
            Animator.Shot();
            Sound.Shot();
        }

        #endregion

        public override void AggressiveMove(IRoute route)
        {
        }

        public override void ToggleMode()
        {
        }

        #region IUnitDeathBehaviour

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();
            // StateDead is set first, so no order or mover event can restart movement while the
            // death animation plays.
            State = StateDead;
            Mover.Stop();
            Attacker.StopAttack();
            Sound.Stop();
            Unit.HideMarkers();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            Animator.Die();
            // Health.Die runs once, when the death animation completes.
            Animator.OnCompleteOnce(() => Health.Die());
        }

        #endregion

        public override void Follow(IUnit target)
        {
        }
    }
}
