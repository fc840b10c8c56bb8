/*
 * A pooled projectile that homes on one target. Launch stores the target, damage and owner side,
 * aims the projectile and resets its hit detector. Each frame it steers toward the target's aim
 * point, and hits when it reaches that point or when a ray along this frame's path strikes the
 * target. A hit damages the target and, with a positive splash radius, nearby units of the
 * opposing side. The projectile retires through the virtual Destroy, which subclasses override to
 * add effects.
 */
using Mars.Effects;
using Evtebex;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class HomingProjectile : MonoBehaviour, ITransformProvider, IProjectile2
    {
        private IUnit Target;
        private Fractions OwnerFraction;
        private float Speed;
        private float Damage;
        private float SplashRadius;
        protected ITimers Timers;
        protected AudioManager AudioManager;
        protected IUnitRepository UnitRepository;
        protected IResourceManager ResourceManager;
        private Vector3 StartPosition;
        private Vector3 PreviousFramPosition;
        private int BodyMask;
        private Collider TargetCollider;
        private HitDetector HitDetector;

        public Transform Transform { get; private set; }

        void Awake()
        {
            Transform = transform;
            Timers = CompositionRoot.GetTimers();
            AudioManager = CompositionRoot.GetAudioManager();
            UnitRepository = CompositionRoot.GetUnitRepository();
            ResourceManager = CompositionRoot.GetResourceManager();

            HitDetector = new HitDetector(transform);
        }

        void Update()
        {
            // When the target dies or is gone mid-flight, the projectile retires at its own
            // position without dealing damage.
            if (Target.IsNullOrNotAlive())
            {
                Destroy(this.Transform.position);
                return;
            }

            // Moving first and then raycasting checks exactly the segment travelled in this frame.
            if (Move())
            {
                Hit(Transform.position);
            }
            else
            {
                RaycastHit hit;
                var target = HitDetector.RayCast(out hit);
                // Only a strike on the intended target counts; other units on the opposing layer
                // are ignored.
                if (target != null && target == Target)
                {
                    Hit(hit.point);
                }
            }
        }

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public void Launch(IUnit target, Fractions ownerFraction, float speed, float damage, float splashRadius)
        {
            Speed = speed;
            Damage = damage;
            Target = target;
            TargetCollider = target.Transform.collider;
            SplashRadius = splashRadius;
            OwnerFraction = ownerFraction;
            StartPosition = Transform.position;
            PreviousFramPosition = Transform.position;

            var aimPoint = Target.GetDefaultAimPoint();
            Transform.rotation = Quaternion.LookRotation(aimPoint - Transform.position);

            var object_fraction_Bits = ownerFraction == Fractions.Player ? (int)Layers.Enemy_Fraction : (int)Layers.Player_Fraction;
            BodyMask = (1 << object_fraction_Bits);

            // The detector has to start from the launch position, or the first raycast would
            // stretch back to where the pooled object was before.
            HitDetector.Reset(ownerFraction);
        }

        protected virtual void Destroy(Vector3 position)
        {
            // Deactivating the object stops further Update calls, so no second hit can happen.
            Disable();
        }

        private void Hit(Vector3 position)
        {
            // The same amount is taken off the target's DeferredDamage as is dealt in the next
            // line.
            Target.DeferredDamage -= Damage;
            Target.TakeHit(Damage);
            if (SplashRadius > 0)
            {
                SplashDamage();
            }
            Destroy(position);
        }

        private bool Move()
        {
            var aimPoint = Target.GetDefaultAimPoint();
            Transform.rotation = Quaternion.LookRotation(aimPoint - Transform.position);
            Transform.position = Vector3.MoveTowards(Transform.position, aimPoint, Speed * Time.deltaTime);

            return Transform.position == aimPoint;
        }

        private void SplashDamage()
        {
            float splashRadius_2 = SplashRadius * SplashRadius;
            var targets = OwnerFraction == Fractions.Player
                        ? UnitRepository.AllEnemies
                        : UnitRepository.AllHumans;
            foreach (var t in targets)
            {
                var dist_2 = (t.GroundPosition - Transform.position).sqrMagnitude;
                if (dist_2 <= splashRadius_2)
                {
                    // The direct target already took full damage in Hit and is skipped here.
                    if (t == Target)
                    {
                        continue;
                    }

                    // Splash is measured from each unit's ground position. The factor falls from
                    // (1 + r²)/r² at the centre to 1/r² at the edge. For r = 2, squared distance 0
                    // gives 1.25 × Damage and squared distance 4 gives 0.25 × Damage.
                    float d = (1f + splashRadius_2 - dist_2) / splashRadius_2;
                    t.TakeHit(Damage * d);
                }
            }
        }
    }
}
