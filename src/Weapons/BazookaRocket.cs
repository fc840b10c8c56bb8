/*
 * A pooled homing rocket. Launch stores the target and damage values, aims the rocket and resets
 * the hit detector to the opposing side's layer. Each frame the rocket steers toward the target's
 * aim point and hits when it arrives there or when a ray along the path it moved this frame
 * strikes the target. A hit damages the target, deals splash damage to nearby enemies of the
 * owner, plays a random explosion sound, spawns a blast effect and then retires the rocket. When
 * the target dies mid-flight, the rocket retires without dealing damage.
 */
using System;
using Mars.Effects;
using Evtebex;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class BazookaRocket : MonoBehaviour, IEffectCollection, ITransformProvider, IProjectile2
    {
        public GameObject Body;
        public GameObject Flame;
        
        private IUnit Target;
        private Fractions OwnerFraction;
        private float Speed;
        private float Damage;
        private float SplashRadius;
        private ITimers Timers;
        private AudioManager AudioManager;
        private IUnitRepository UnitRepository;
        private IResourceManager ResourceManager;
        private Vector3 StartPosition;
        private Vector3 PreviousFramPosition;
        private int BodyMask;
        private Collider TargetCollider;
        private ZeroList<IEffect> Effects = new ZeroList<IEffect>();
        private HitDetector HitDetector;
        private bool Destroying;

        void IEffectCollection.Add(IEffect effect)
        {
            Effects.Add(effect);
        }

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
            // Once Destroying is set, the rocket stays still and cannot hit again during the
            // two-second wind-down in Destroy.
            if (Destroying)
            {
                return;
            }

            if (Target.IsNullOrNotAlive())
            {
                Destroy();
                return;
            }

            // Move comes before the raycast, so the ray covers exactly the segment travelled in
            // this frame.
            if (this.Move())
            {
                this.Hit(Transform.position);
            }
            else
            {
                RaycastHit hit;
                var target = HitDetector.RayCast(out hit);
                // The ray can strike any unit on the opposing layer, but only a strike on the
                // intended target counts as a hit.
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
            // The rocket faces the aim point from the start, so it is already pointing the right
            // way before its first Update.
            Transform.rotation = Quaternion.LookRotation(aimPoint - Transform.position);

            var object_fraction_Bits = ownerFraction == Fractions.Player ? (int)Layers.Enemy_Fraction : (int)Layers.Player_Fraction;
            BodyMask = (1 << object_fraction_Bits);

            // Resetting the detector at the launch position keeps the first raycast from
            // stretching back to where the pooled object was before.
            HitDetector.Reset(ownerFraction);

            // Clearing the flag lets a reused rocket fly again after an earlier Destroy.
            Destroying = false;
            foreach (var effect in Effects)
                effect.Play();
        }

        private void Destroy()
        {
            Destroying = true;
            foreach (var effect in Effects)
            {
                effect.Stop();
            }
            this.Body.SetActive(false);
            this.Flame.SetActive(false);
            // The body and flame come back on only after two seconds, just before the object is
            // deactivated. That leaves the effects time to fade out and leaves a clean rocket for
            // the next time it is taken from the pool.
            Timers.Wait(2f).Done(() =>
            {
                foreach (var effect in Effects)
                {
                    effect.Reset();
                }
                Body.SetActive(true);
                Flame.SetActive(true);
                gameObject.SetActive(false);
            });                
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
            this.PlaySound();
            this.ShowEffect(position);
            Destroy();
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
            // Squared distances are compared so that no square roots are needed.
            float splashRadius_2 = SplashRadius * SplashRadius;
            var targets = OwnerFraction == Fractions.Player
                        ? UnitRepository.AllEnemies
                        : UnitRepository.AllHumans;
            foreach (var t in targets)
            {
                var dist_2 = (t.GroundPosition - Transform.position).sqrMagnitude;
                if (dist_2 <= splashRadius_2)
                {
                    // The direct target has already taken full damage in Hit, so it is left out of
                    // the splash.
                    if (t == Target)
                    {
                        continue;
                    }

                    // The factor runs from (1 + r²)/r² at the centre down to 1/r² at the edge. For
                    // r = 2, a unit at squared distance 1 takes 1.0 × Damage, and one at squared
                    // distance 4 takes 0.25 × Damage.
                    float d = (1f + splashRadius_2 - dist_2) / splashRadius_2;
                    t.TakeHit(Damage * d);
                }
            }
        }

        private void ShowEffect(Vector3 position)
        {
            var blast = ResourceManager.GetFromPool<WeaponHitEffectEnum>(WeaponHitEffectEnum.BazookaExplosion);
            blast.transform.position = position;
            blast.GetComponent<BlastEffectParticles>().Play();
        }

        private void PlaySound()
        {
            if (AudioManager.Status == Status.Disabled)
            {
                return;
            }

            Sounds soundEnum;
            // The integer overload of Random.Range leaves out its upper bound, so the value is 0
            // to 5 and the six cases cover every result.
            var randNum = UnityEngine.Random.Range(0, 6);
            switch (randNum)
            {
                case 0:
                    soundEnum = Sounds.Explosion01;
                    break;
                case 1:
                    soundEnum = Sounds.Explosion02;
                    break;
                case 2:
                    soundEnum = Sounds.Explosion03;
                    break;
                case 3:
                    soundEnum = Sounds.Explosion04;
                    break;
                case 4:
                    soundEnum = Sounds.Explosion05;
                    break;
                case 5:
                    soundEnum = Sounds.Explosion06;
                    break;
                default:
                    throw new ArgumentException("Invalid random number for explosion sound");
            }
            var go = ResourceManager.GetFromPool<Sounds>(soundEnum);
            go.transform.position = Transform.position;
            var sound = go.GetComponentAs<IAudioSource>();
            // For any status that passes the first check but is not Enabled, the pooled sound
            // object is placed but neither registered nor played.
            if (AudioManager.Status == Status.Enabled)
            {
                AudioManager.RegisterSound(sound);
                sound.Volume = sound.DefaultVolume * AudioManager.SFXVolume;
                sound.PlayAndDisable().Done(() =>
                {
                    AudioManager.UnregisterSound(sound);
                });
            }
        }
    }
}
