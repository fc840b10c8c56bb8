/*
 * Drives a route-following leader unit whose Attack and Follow commands do nothing; instead it
 * plays an attack animation and spawns an enemy wave. Update runs a three-state machine: Move
 * heads to MovePoint, Idle waits out a random pause before taking the next route point, and Attack
 * does nothing per frame while the spawn or death animation plays. From Idle or Move, any target
 * in aggro range starts a spawn once the game time passes SpawnTimeReady. The spawn animation's
 * completion then returns the leader to the pause-then-move cycle.
 */
using System;
using UnityEngine;

using Mars.GameProperties;
using Evtebex.Utils;
using Random = UnityEngine.Random;

namespace Mars.UnitBehaviour
{
    public class LeaderBehaviour : UnitBehaviour, IUnitBehaviour
    {
        enum State { Idle, Attack, Move };

        /// <summary>
        /// Distance within which MovePoint counts as reached in OnMove.
        /// </summary>
        public const float MoveAccuracy = 1.0f;

        const float IdleDuration = 5.0f;
        /// <summary>
        /// Cooldown counted from the start of a spawn: a spawn at 10 s sets SpawnTimeReady to 18 s,
        /// and no new spawn can start before then.
        /// </summary>
        const float MinTimeToNextSpawn = 8f;
        /// <summary>
        /// Seconds between starting the spawn animation and calling SpawnWave.
        /// </summary>
        const float WaitToSpawnAfterAnimation = 1.5f;

        public EndlessSpawner Spawner;

        
        State CurrentState;
        UpdateTimer MoveTimer;
        ITimers Timers;
        IRoute Route;
        /// <summary>
        /// Game time after which another spawn may start; its default of 0 lets the first spawn
        /// happen without a cooldown.
        /// </summary>
        float SpawnTimeReady;




        public IUnit Target { get; set; }
        public Vector3 MovePoint { get; set; }
        public Vector3 AggroPoint { get; set; }
        public AttackRadius AttackRadius { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            AttackRadius = UnitProperties.Get<AttackRadius>(this);
            MoveTimer = new UpdateTimer(gameObject);
            Timers = CompositionRoot.GetTimers();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Animator.Idle();
            // Re-enables the physics that PrepareForDeath turned off; the step is skipped when the
            // object has no rigidbody.
            if (rigidbody == null) return;
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }

        protected void Update()
        {
            switch (CurrentState)
            {
                case State.Idle:
                    OnIdle();
                    break;

                // Nothing runs per frame while spawning or dying. Leaving this state depends on
                // the animation callback set in StartSpawn.
                case State.Attack:
                    break;

                case State.Move:
                    OnMove();
                    break;

                default:
                    break;
            }
        }

        void OnMove()
        {
            // On arrival the leader pauses and goes Idle, but the aggro check below still runs in
            // the same frame and may start a spawn instead.
            if (Scanner.IsReachable(MovePoint, MoveAccuracy))
            {
                WaitBeforeMove();
            }

            if (Scanner.GetRandomTargetInAggroRange() != null)
            {
                if (SpawnTimeReady < Time.time) StartSpawn();
            }
        }

        void OnIdle()
        {
            var target = Scanner.GetRandomTargetInAggroRange();

            if (target != null)
            {
                if (SpawnTimeReady < Time.time) StartSpawn();
            }
        }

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
            Watcher.Stop();
            Animator.Run();
            Mover.Move(MovePoint);
            Attacker.StopAttack();
            CurrentState = State.Move;
        }

        public override void AggressiveMove(Vector3 position)
        {
            MovePoint = position;
            Watcher.Stop();
            Animator.Run();
            Mover.Move(MovePoint);
            Attacker.StopAttack();
            CurrentState = State.Move;
        }

        public override void AggressiveMove(IRoute route)
        {
            // Stores the route and begins with a pause, so the first route point is taken after 1
            // to 5 seconds.
            Route = route;
            WaitBeforeMove();
        }

        public void OnPushStart(Vector3 direction) { /*do nothing */ }
        public void OnPushStop() { /*do nothing */ }

        public void OnStuck()
        {
            switch (CurrentState)
            {
                case State.Idle:
                    break;
                case State.Attack:
                    break;
                case State.Move:
                    // A stuck leader pauses and then asks the route for its next point instead of
                    // retrying the current one.
                    WaitBeforeMove();
                    break;
                default:
                    break;
            }
        }

        public void OnShot()
        {
            Animator.Shot();
        }

        public override void Attack(IUnit target) { }
        public override void ToggleMode() { }

        void WaitBeforeMove()
        {
            // The pause is drawn between 1 and IdleDuration seconds. When it ends, MoveNextPoint
            // moves on only if Route returns a point; otherwise the leader stays Idle.
            float time = Random.Range(1.0f, IdleDuration);
            MoveTimer.SetOnce(time, () => { MoveNextPoint(); });
            Mover.Stop();
            Animator.Idle();
            CurrentState = State.Idle;
        }

        void MoveNextPoint()
        {
            Vector3 position;
            if (Route.GetNextPoint(out position))
                Move(position);
        }

        void MoveAggressiveNextPoint()
        {
            Vector3 position;
            if (Route.GetNextPoint(out position))
                Move(position);
        }

        protected override void PrepareForDeath()
        {
            Mover.Stop();
            Attacker.StopAttack();
            Unit.HideMarkers();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            MoveTimer.SetNOOP();
            // The Attack state keeps Update from starting spawns or moves while the death
            // animation plays. Health.Die runs when that animation completes.
            CurrentState = State.Attack;
            Animator.Die();
            Animator.OnCompleteOnce(() => { Health.Die(); });
        }

        void StartSpawn()
        {
            MoveTimer.SetNOOP();
            Mover.Stop();
            Watcher.Stop();
            Attacker.StopAttack();
            Animator.StartAttack();
            // When the spawn animation completes, the leader goes back to the pause-then-move
            // cycle.
            Animator.OnCompleteOnce(WaitBeforeMove);
            // This runs on the shared Timers, not MoveTimer. The wave therefore appears 1.5 s
            // after the animation starts, whenever the animation itself ends.
            Timers.Wait(WaitToSpawnAfterAnimation).Done(() => Spawner.SpawnWave(0));
            SpawnTimeReady = Time.time + MinTimeToNextSpawn;
            Sound.Shot();
            CurrentState = State.Attack;
        }

        public override void Follow(IUnit target) { }
    }
}
