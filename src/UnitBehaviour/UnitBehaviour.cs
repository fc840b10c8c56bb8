/*
 * An abstract base behaviour gives each unit slots for its components: mover, watcher, scanner,
 * health, marker, weapon, animator, sound, appearance and aim point. Awake fills every slot with a
 * mockup, and the Set methods then replace them as real components bind. Each setter calls Awake
 * first, so the mockups are created before the real component is stored, and the IsAwaked guard
 * keeps a later run from overwriting it. Damage arrives through TakeHit or Die. On the hit that
 * makes Health dead, these set the dying flag and call PrepareForDeath, which subclasses override.
 * Movement, attack and mode orders are abstract.
 */
using Mars.Animations;
using Mars.Mission;
using Mars.Weapons;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public abstract class UnitBehaviour : MonoBehaviour, IBehaviourComponents, IUnitBehaviour
    {
        /// <summary>
        /// This is found on the same GameObject during Awake.
        /// </summary>
        public IUnit Unit;
        protected IResourceManager ResourceManager;
        /// <summary>
        /// It is set on the killing hit or by Die, and cleared only by OnDisable.
        /// </summary>
        private bool FDying;

        private Awaker Awaker;
        private IAimPoint DefaultAimPoint;

        public IMover Mover { get; set; }
        public IWatcher Watcher { get; set; }
        public IScanner Scanner { get; set; }
        public IHealth Health { get; set; }
        public IMarker Marker { get; set; }
        public IWeapon Attacker { get; set; }
        public IAnimator Animator { get; set; }
        public IUnitSound Sound { get; set; }
        public IAppearance Appearance { get; set; }


        public abstract void Follow(IUnit target);
        public abstract void Move(Vector3 position);
        public abstract void AggressiveMove(Vector3 position);
        public abstract void AggressiveMove(IRoute route);
        public abstract void Attack(IUnit target);
        public abstract void ToggleMode();


        protected virtual void Awake()
        {
            // Setup runs at most once, however many setters call Awake.
            if (Awaker.IsAwaked)
                return;

            Unit = gameObject.GetComponentAs<IUnit>();
            ResourceManager = CompositionRoot.GetResourceManager();

            // The mission arrives through a callback. Its Ran event is routed to the OnMissionRun
            // hook.
            CompositionRoot.GetCurrentMission(mission => {
                                                  mission.Ran += OnMissionRun;
                                              });

            SetMockupComponents();
        }

        protected virtual void Start()
        { }

        protected virtual void OnMissionRun()
        { }

        protected virtual void OnEnable()
        {
            // Appearance is still a mockup unless SetAppearance has run.
            Appearance.Show();
        }

        protected virtual void OnDisable()
        {
            // Disabling clears the dying flag and plays idle, so a pooled unit is reset when it is
            // enabled again. Health is not reset here.
            FDying = false;
            Animator.Idle();
        }

        public virtual IAimPoint GetDefaultAimPoint()
        {
            return DefaultAimPoint;
        }

        public virtual IAimPoint GetClosestAimPoint(Vector3 position)
        {
            // The base ignores the position and always returns the default aim point.
            return DefaultAimPoint;
        }


        public virtual void SetWatcher(IWatcher watcher)
        {
            Awake();
            Watcher = watcher;
        }

        public virtual void SetMover(IMover mover)
        {
            Awake();
            Mover = mover;
        }

        public virtual void SetAttacker(IWeapon attacker)
        {
            Awake();
            Attacker = attacker;
        }

        public virtual void SetHealth(IHealth health)
        {
            Awake();
            Health = health;
        }

        public virtual void SetAimPoint(IAimPoint aimPoint)
        {
            Awake();
            DefaultAimPoint = aimPoint;
        }

        public virtual void SetRadar(IScanner radar)
        {
            Awake();
            Scanner = radar;
        }

        public virtual void SetAnimator(IAnimator animator)
        {
            Awake();
            Animator = animator;
            // A newly bound animator starts in idle straight away.
            Animator.Idle();
        }

        public virtual void SetMarker(IMarker marker)
        {
            Awake();
            Marker = marker;
        }

        public void SetSound(IUnitSound sound)
        {
            Awake();
            Sound = sound;
        }

        public void SetAppearance(IAppearance appearance)
        {
            Awake();
            Appearance = appearance;
        }


        public virtual bool IsDead()
        {
            // A unit in its death sequence does not count as dead. For example, after TakeHit
            // kills it, IsDying is true and IsDead is false. Only after OnDisable clears the flag
            // does IsDead report Health.IsDead, which is true.
            if (IsDying())
                return false;

            return Health.IsDead;
        }

        public virtual bool IsDying()
        {
            return FDying;
        }

        public virtual void TakeHit(float damage)
        {
            // Hits on an already dead unit are dropped. This means PrepareForDeath runs only for
            // the hit that moves Health from alive to dead.
            if (Health.IsDead)
                return;

            Health.Hit(damage);
            if (Health.IsDead) {
                FDying = true;
                PrepareForDeath();
            }
        }

        public virtual void TakeHit(HitInfo info)
        {
            if (Health.IsDead)
                return;

            Health.Hit(info);
            if (Health.IsDead) {
                FDying = true;
                PrepareForDeath();
            }
        }

        protected virtual void PrepareForDeath()
        { }

        /// <summary>
        /// The mockups keep every slot non-null, so behaviour code can call any component before
        /// the real ones bind. The aim point mockup is built on this unit's own transform.
        /// </summary>
        private void SetMockupComponents()
        {
            Mover = new MoverMockup();
            Watcher = new WatcherMockup();
            Health = new HealthMockup();
            Marker = new MarkerMockup();
            Attacker = new WeaponMockup();
            Animator = new AnimatorMockup();
            Scanner = new ScannerMockup();
            Sound = new SoundMockup();
            Appearance = new AppearanceMockup();

            DefaultAimPoint = new AimPointMockup(transform);
        }

        public void Die()
        {
            if (Health.IsDead)
                return;

            // This deals damage equal to CurrentHealth. Unlike TakeHit, it does not recheck
            // Health.IsDead before setting the dying flag and calling PrepareForDeath.
            Health.Hit(Health.CurrentHealth);
            FDying = true;
            PrepareForDeath();
        }
    }
}
