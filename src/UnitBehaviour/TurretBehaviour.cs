/*
 * A stationary unit behaviour runs a small state machine from Update. In Idle it asks the scanner
 * for a random target in range. Homing waits a short delay while the watcher follows that target,
 * then calls Attack. Attacking keeps the weapon firing until the target is dead or out of range,
 * and Dying stops all state updates. Watcher and animator setters collect every bound component
 * into a composite, so several of each kind act together. RestorePlaceholderIfNeeded spawns a
 * pooled turret placeholder at the turret's pose for the fractions flagged in
 * RestorePlaceholdersFor.
 */
using System;
using Mars.Animations;
using Mars.Watcher;
using Mars.Weapons;
using Evtebex.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mars.UnitBehaviour
{
    public class TurretBehaviour : UnitBehaviour
    {
        /// <summary>
        /// Update does nothing in None and Dying. OnEnable always restarts the machine at Idle.
        /// </summary>
        private enum States
        {
            None,
            Idle,
            Homing,
            Attacking,
            Dying
        }

        /// <summary>
        /// These are flags, tested with HasFlag against the unit's fraction, so several fractions
        /// can be combined. The constructor sets the default to Player.
        /// </summary>
        public Fractions RestorePlaceholdersFor { get; set; }
        private IUnit Target { get; set; }

        /// <summary>
        /// This is how long, in seconds, Homing lasts before Attack is called. The test is strictly
        /// greater than, so at 60 frames per second (about 0.0167 s each) it fires on roughly the
        /// 19th frame.
        /// </summary>
        private const float WaitForHomingTime = 0.3f;
        /// <summary>
        /// Start needs these timers, and Awake fills them.
        /// </summary>
        protected ITimers Timers;

        private CompositeWatcher CompositeWatcher = new CompositeWatcher();
        private CompositeAnimator CompositeAnimator = new CompositeAnimator();
        private float HomingTimeElapsed;
        private States State;
        private Awaker TurretAwaker;

        public TurretBehaviour()
        {
            RestorePlaceholdersFor = Fractions.Player;
        }

        /// <summary>
        /// Awake returns at once when TurretAwaker reports IsAwaked. Otherwise it runs the base
        /// setup and then looks up the timers.
        /// </summary>
        protected override void Awake()
        {
            if (TurretAwaker.IsAwaked)
                return;

            base.Awake();
            Timers = CompositionRoot.GetTimers();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Each enable restarts scanning, even for a turret that was Dying before it was
            // disabled.
            State = States.Idle;
        }

        protected override void Start()
        {
            // The idle animation starts after a random 0–2 s delay. The callback skips it if the
            // turret began dying during the wait.
            var delay = Random.Range(0f, 2f);
            Timers.Wait(delay)
                  .Done(() =>
                  {
                      if (State == States.Dying)
                          return;
                      Animator.Idle();
                  });
        }

        private void Update()
        {
            switch (State) {
                case States.None:
                    break;

                case States.Idle:
                    UpdateIdle();
                    break;

                case States.Homing:
                    UpdateHoming();
                    break;

                case States.Attacking:
                    UpdateAttacking();
                    break;

                case States.Dying:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void SetWatcher(IWatcher watcher)
        {
            // This calls base.Awake non-virtually, so the base setup runs without this class's
            // Awake and its timer lookup. Each new watcher joins the composite, and the Watcher
            // slot always points at the composite, so later Watch and Stop calls reach all of
            // them.
            base.Awake();
            CompositeWatcher.Add(watcher);
            Watcher = CompositeWatcher;
        }

        public override void SetAnimator(IAnimator animator)
        {
            // This works like SetWatcher. Every bound animator is added to one composite, and that
            // composite replaces the Animator slot.
            base.Awake();
            CompositeAnimator.Add(animator);
            Animator = CompositeAnimator;
        }

        public override void SetAttacker(IWeapon attacker)
        {
            base.SetAttacker(attacker);
            // Every shot the weapon reports plays the shot sound through OnShot.
            Attacker.HasFired += OnShot;
        }

        public override void Attack(IUnit target)
        {
            // Null or dead targets are ignored.
            if (target == null || target.IsDead())
                return;

            // The target's movement area must be one of the bits in the weapon area. For example,
            // a factory's MovementArea is Ground, so a turret whose WeaponArea lacks the Ground
            // bit never engages it.
            if (!Unit.WeaponArea.HasFlag(target.MovementArea))
                return;

            Target = target;
            // A dying turret keeps its state, but the lines below still start the weapon,
            // animator, watcher and sound.
            if (State != States.Dying)
                State = States.Attacking;
            Attacker.Target = target;
            Attacker.StartAttack();

            Animator.StartAttack();
            Watcher.Watch(target);

            Sound.StartAttack();
        }

        public void OnShot()
        {
            Sound.Shot();
        }

        /// <summary>
        /// The turret cannot move, follow or switch mode, so these orders do nothing.
        /// </summary>
        public override void Follow(IUnit target) { }
        public override void Move(Vector3 position) { }
        public override void AggressiveMove(Vector3 position) { }
        public override void AggressiveMove(IRoute route) { }

        public override void ToggleMode() { }

        protected virtual void RestorePlaceholderIfNeeded()
        {
            // The placeholder is taken from the pool, placed at the turret's position and
            // rotation, and activated. This happens only when the unit's fraction is among
            // RestorePlaceholdersFor.
            if (RestorePlaceholdersFor.HasFlag(Unit.Fraction)) {
                var placeholder = ResourceManager.GetFromPool(Units.TurretPlaceholder);
                placeholder.transform.position = transform.position;
                placeholder.transform.rotation = transform.rotation;
                placeholder.SetActive(true);
            }
        }

        /// <summary>
        /// The base class reaches this hook from TakeHit or Die after setting its dying flag. State
        /// becomes Dying last, so Update stops on the next frame and Start's delayed idle callback
        /// is skipped.
        /// </summary>
        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();
            Attacker.StopAttack();
            Unit.HideMarkers();
            Animator.Die();
            State = States.Dying;
        }

        /// <summary>
        /// Only when Target is missing, dead or out of range does this ask the scanner for a new
        /// random target. If the scanner returns null, the turret stays Idle and asks again next
        /// frame.
        /// </summary>
        private void UpdateIdle()
        {
            if (Target == null || Target.IsDead() || !Scanner.IsTargetInAttackRange(Target)) {
                Target = Scanner.GetRandomTargetInAttackRange();
                if (Target != null) {
                    Animator.StopAttack();
                    Watcher.Watch(Target);
                    // Homing always measures its delay from zero for each new target.
                    HomingTimeElapsed = 0;
                    State = States.Homing;
                }
            }
        }

        /// <summary>
        /// This adds frame time until the delay passes. State is set to Attacking even when Attack
        /// returns early, and UpdateAttacking sends a dead or out-of-range target back to Idle on
        /// the next frame.
        /// </summary>
        private void UpdateHoming()
        {
            HomingTimeElapsed += Time.deltaTime;
            if (HomingTimeElapsed > WaitForHomingTime) {
                HomingTimeElapsed = 0;
                Attack(Target);
                State = States.Attacking;
            }
        }

        private void UpdateAttacking()
        {
            // When the target is lost, this undoes everything Attack started (watcher, weapon,
            // sound, attack animation) and plays idle before returning to Idle, where a new target
            // is picked.
            if (Target == null || Target.IsDead() || !Scanner.IsTargetInAttackRange(Target)) {
                Watcher.Stop();
                Attacker.StopAttack();
                Sound.StopAttack();
                Animator.StopAttack();
                Animator.Idle();

                State = States.Idle;
            }
        }
    }
}
