/*
 * Drives a tank unit through reusable state objects built in Awake. Orders first store their data
 * here (MovePoint, AggroPoint, Target) and then call the current State, which reads that data back
 * and assigns the next State. Mover and weapon events are forwarded to the current state or to the
 * shot effects. Update runs the current state each frame. Death switches to StateDead and plays a
 * pooled explosion at the registered explosion point.
 */
using UnityEngine;
using Mars;
using Mars.Weapons;
using Mars.UnitBehaviour.Tank;
using Mars.Mission;

namespace Mars.UnitBehaviour
{
    public class TankBehaviour : UnitBehaviour, IExplosionPointCollection, IUnitBehaviour
    {
        /// <summary>
        /// Distance tolerance passed to Scanner.IsReachable to decide that a destination has been
        /// reached.
        /// </summary>
        public const float MoveAccuracy = 0.1f;

        /// <summary>
        /// Holds a single point; each Add replaces the previous one. PrepareForDeath reads it to
        /// place the explosion.
        /// </summary>
        private IExplosionPoint ExplosionPoint;

        public IUnit Target { get; set; }
        public Vector3 MovePoint { get; set; }
        public Vector3 AggroPoint { get; set; }
        public GameProperties.AttackRadius AttackRadius { get; private set; }

        public State State { get; set; }

        public StateIdle StateIdle { get; private set; }
        public StateDead StateDead { get; private set; }
        public StateMoving StateMoving { get; private set; }
        public StateAggroMoving StateAggroMoving { get; private set; }
        public StateAggroChasing StateAggroChasing { get; private set; }
        public StateChasing StateChasing { get; private set; }
        public StateAttacking StateAttacking { get; private set; }
        public StateAggroAttacking StateAggroAttacking { get; private set; }

        /// <summary>
        /// Every state keeps a reference to this behaviour. Switching states only reassigns State
        /// and never creates new objects.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            AttackRadius = UnitProperties.Get<GameProperties.AttackRadius>(this);
            StateIdle = new StateIdle(this);
            StateMoving = new StateMoving(this);
            StateAggroMoving = new StateAggroMoving(this);
            StateAggroChasing = new StateAggroChasing(this);
            StateAggroAttacking = new StateAggroAttacking(this); 
            StateChasing = new StateChasing(this);
            StateAttacking = new StateAttacking(this);
            StateDead = new StateDead(this);
            State = StateIdle;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            State = StateIdle;
            Animator.Idle();
            // The idle sound plays here only if the mission has already started; otherwise
            // OnMissionRun plays it.
            CompositionRoot.GetCurrentMission(mission =>
            {
                if (mission.IsStarted)
                {
                    Sound.Idle();
                }
            });
            // Restores the physics settings that PrepareForDeath turns off. If there is no
            // rigidbody, this step is skipped.
            if (rigidbody == null) return;
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }

        protected override void OnMissionRun()
        {
            Sound.Idle();
        }

        protected void Update()
        {
            State.OnUpdate();
        }

        public void Add(IExplosionPoint point)
        {
            ExplosionPoint = point;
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

        /// <summary>
        /// The point is stored before the state is called, because the states read AI.MovePoint and
        /// do not take a parameter.
        /// </summary>
        public override void Move(Vector3 position)
        {
            MovePoint = position;
            State.Move();
        }

        /// <summary>
        /// AggroPoint must be set first; even states that ignore the call, such as
        /// StateAggroAttacking, use it later.
        /// </summary>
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
            // Ignores targets whose movement area shares no flag with the weapon area. For
            // example, with WeaponArea = 1 and MovementArea = 2, 1 & 2 = 0, so the order returns
            // and Target is left unchanged.
            if ((Unit.WeaponArea & target.MovementArea) == 0)
            {
                return;
            }
            Target = target;
            State.Attack();
        }

        /// <summary>
        /// Mover events go to whichever State is current when they fire.
        /// </summary>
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
            base.PrepareForDeath();
            // StateDead is set before the other steps, so further orders and updates do nothing.
            State = StateDead;
            Mover.Stop();
            Attacker.StopAttack();
            Unit.HideMarkers();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            Animator.Die();
            // The explosion comes from a pool and is positioned at the point stored by Add.
            GameObject explosionFx = ResourceManager.GetFromPool(WeaponHitEffectEnum.Explosion01);
            ParticleSystem particleSystem = explosionFx.GetComponent<ParticleSystem>();
            particleSystem.transform.position = ExplosionPoint.Get();
            particleSystem.Play();
            // Health.Die runs once, after the death animation completes.
            Animator.OnCompleteOnce(() => Health.Die());
        }

        public override void Follow(IUnit target)
        {
        }
    }
}
