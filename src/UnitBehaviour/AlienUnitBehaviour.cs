/*
 * Controls an alien unit through a state machine. Orders store their argument in a shared property
 * (Target, MovePoint, AggroPoint) and forward to the current State. Mover push and stuck events
 * are forwarded the same way, and Update calls State.OnUpdate every frame. One instance of each
 * state is created in Awake and reused. States change behaviour by assigning State and reading the
 * shared properties. OnEnable restarts at StateBorning, and PrepareForDeath locks the unit into
 * StateDead.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour.AlienUnit;
using Mars.Weapons;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class AlienUnitBehaviour : UnitBehaviour, IUnitBehaviour
    {
        /// <summary>
        /// Arrival tolerance that StateMoving passes to Scanner.IsReachable. StateRouteMoving uses
        /// its own value of 2.
        /// </summary>
        public const float MoveAccuracy = 0.1f;
        
        /// <summary>
        /// Shared by all states. The idle, borning, route moving and route waiting states overwrite
        /// it with every aggro scan.
        /// </summary>
        public IUnit Target { get; set; }

        public Vector3 MovePoint { get; set; }

        public Vector3 AggroPoint { get; set; }

        /// <summary>
        /// Route states set it only when the route yields a point, and use it to fetch further
        /// points.
        /// </summary>
        public IRoute Route { get; set; }

        /// <summary>
        /// Point currently headed for on the route. Route chasing, attacking and waiting states
        /// return to it.
        /// </summary>
        public Vector3 RoutePoint { get; set; }

        /// <summary>
        /// Every order and event is dispatched to this. States replace it with one of the instances
        /// below.
        /// </summary>
        public State State { get; set; }

        public StateIdle StateIdle { get; private set; }

        public StateMoving StateMoving { get; private set; }

        public StateFollowing StateFollowing { get; private set; }

        public StateBorning StateBorning { get; private set; }

        public StateAggroMoving StateAggroMoving { get; private set; }

        public StateAggroChasing StateAggroChasing { get; private set; }

        public StateAggroStuckWaiting StateAggroStuckWaiting { get; private set; }

        public StateChasing StateChasing { get; private set; }

        public StateRouteMoving StateRouteMoving { get; private set; }

        public StateRouteChasing StateRouteChasing { get; private set; }

        public StateRouteAttacking StateRouteAttacking { get; private set; }

        public StateRouteWaiting StateRouteWaiting { get; private set; }

        public StateAttacking StateAttacking { get; private set; }

        public StateAggroAttacking StateAggroAttacking { get; private set; }

        public StateDead StateDead { get; private set; }

        public AttackRadius AttackRadius { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            AttackRadius = UnitProperties.Get<AttackRadius>(this);

            StateIdle = new StateIdle(this);
            StateMoving = new StateMoving(this);
            StateBorning = new StateBorning(this);
            StateFollowing = new StateFollowing(this);
            StateAggroMoving = new StateAggroMoving(this);
            StateAggroChasing = new StateAggroChasing(this);
            StateAggroAttacking = new StateAggroAttacking(this);
            StateAggroStuckWaiting = new StateAggroStuckWaiting(this);
            StateRouteMoving = new StateRouteMoving(this);
            StateRouteChasing = new StateRouteChasing(this);
            StateRouteAttacking = new StateRouteAttacking(this);
            StateRouteWaiting = new StateRouteWaiting(this);
            StateChasing = new StateChasing(this);
            StateAttacking = new StateAttacking(this);
            StateDead = new StateDead(this);

            // Initial state before the first activation. OnEnable replaces it with StateBorning.
            State = StateIdle;
        }

        /// <summary>
        /// Called on Unit object get from pool
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            // Every activation from the pool restarts in StateBorning, whatever state was held
            // when the unit was disabled, including StateDead.
            State = StateBorning;
            Animator.Idle();
            
            // Undoes the kinematic, collision-free setup that PrepareForDeath applies. It is
            // skipped when there is no rigidbody.
            if (rigidbody == null) { return; }
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }

        protected void Update()
        {
            // All per-frame logic lives in the current state.
            State.OnUpdate();
        }

        public override void SetMover(IMover mover)
        {
            base.SetMover(mover);
            
            // Mover events reach the current state through the forwarding methods below, so the
            // active state decides how to react.
            Mover.PushStarted += OnPushStart;
            Mover.PushStopped += OnPushStop;
            Mover.HasStuck += OnStuck;
        }

        public override void SetAttacker(IWeapon attacker)
        {
            base.SetAttacker(attacker);

            // Every shot plays the shot animation and sound through OnShot, regardless of state.
            Attacker.HasFired += OnShot;
        }


        public override void Follow(IUnit target)
        {
            Target = target;
            State.Follow();
        }

        public override void Move(Vector3 position)
        {
            // States read MovePoint rather than taking an argument, so it must be stored before
            // delegating.
            MovePoint = position;
            State.Move();
        }

        public override void AggressiveMove(Vector3 position)
        {
            AggroPoint = position;
            State.MoveAggressive();
        }

        public override void AggressiveMove(IRoute route)
        {
            // The route is passed straight through. Route is assigned only by states that accept
            // it and only when it yields a first point.
            State.MoveAggressive(route);
        }

        public override void Attack(IUnit target)
        {
            // Ignores targets the weapon cannot reach by ANDing the weapon's area flags with the
            // target's. For example, 0b01 & 0b10 is 0, so the order is dropped and Target is
            // unchanged, while 0b01 & 0b11 is 0b01 and the attack proceeds.
            if ((Unit.WeaponArea & target.MovementArea) == 0) { return; }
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
            Animator.Shot();
            Sound.Shot();
        }

        protected override void PrepareForDeath()
        {
            // Setting StateDead first turns all later orders, updates and mover events into
            // no-ops.
            State = StateDead;

            Unit.HideMarkers();

            Mover.Stop();
            Attacker.StopAttack();
            Sound.Stop();

            // A kinematic rigidbody is not moved by physics, and disabling collision detection
            // keeps other bodies from hitting the dying unit.
            if (rigidbody != null)
            {
                rigidbody.isKinematic = true;
                rigidbody.detectCollisions = false;
            }

            Animator.Die();
            // Health.Die runs in the callback given to OnCompleteOnce, registered after
            // Animator.Die is started.
            Animator.OnCompleteOnce(() => Health.Die());
        }

        /// <summary>
        /// Empty, so alien units have no mode to toggle.
        /// </summary>
        public override void ToggleMode() { }
    }
}
