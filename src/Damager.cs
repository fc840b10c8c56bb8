/*
 * Applies one unit's weapon damage, either to a single struck unit or to every opposing unit
 * inside a splash sphere, and spawns the matching pooled hit effects and sounds. Both constructors
 * capture the owner's type and fraction and fetch the timers, audio and resource services from
 * CompositionRoot. Explosion sounds are chosen at random from six clips and go through PlaySound,
 * which plays them only while the audio manager is enabled.
 */
using Mars.Effects;
using Evtebex.Async;
using Evtebex.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
    public class Damager
    {
        /// <summary>
        /// Pairs an attacker type with a target type, as the key of DamageValues.
        /// </summary>
        private struct Key
        {
            public readonly Units Attacker;
            public readonly Units Target;

            public Key(Units attacker, Units target)
            {
                Attacker = attacker;
                Target = target;
            }
        }

        /// <summary>
        /// Compares keys field by field; the hash XORs both parts, so a swapped attacker and target
        /// share a hash but still compare unequal.
        /// </summary>
        private class Comparer : IEqualityComparer<Key>
        {
            public bool Equals(Key x, Key y)
            {
                return x.Attacker == y.Attacker && x.Target == y.Target;
            }

            public int GetHashCode(Key key)
            {
                return key.Attacker.GetHashCode() ^ key.Target.GetHashCode();
            }
        }


        private Units OwnerType;
        private Fractions OwnerFraction;
        private Dictionary<Key, float> DamageValues = new Dictionary<Key, float>(new Comparer());
        /// <summary>
        /// Full damage for a direct hit; splash hits scale it down by distance.
        /// </summary>
        private float DamageValue;
        /// <summary>
        /// Set only by the three-argument constructor; the two-argument one leaves it at zero.
        /// </summary>
        private float SplashRadius;
        private IResourceManager ResourceManager;
        private AudioManager AudioManager;
        private ITimers Timers;


        public Damager(IUnit owner, float damage)
        {
            OwnerType = owner.UnitType;
            OwnerFraction = owner.Fraction;
            DamageValue = damage;
            SplashRadius = 0;
            Timers = CompositionRoot.GetTimers();
            AudioManager = CompositionRoot.GetAudioManager();
            ResourceManager = CompositionRoot.GetResourceManager();
        }

        public Damager(IUnit owner, float damage, float splashRadius)
        {
            OwnerType = owner.UnitType;
            OwnerFraction = owner.Fraction;
            DamageValue = damage;
            SplashRadius = splashRadius;
            Timers = CompositionRoot.GetTimers();
            AudioManager = CompositionRoot.GetAudioManager();
            ResourceManager = CompositionRoot.GetResourceManager();
        }

        /// <summary>
        /// Applies the full DamageValue to one unit. For tank owners it also spawns a random pooled
        /// explosion sound at the hit point and plays it after a 0.2 second wait.
        /// </summary>
        public void Damage(IUnit unit, Vector3 position, Vector3 normal)
        {
            HitInfo hitInfo = new HitInfo(DamageValue, OwnerType, position, normal);
            unit.TakeHit(hitInfo);
            if (OwnerType == Units.Tank || OwnerType == Units.TankHero)
            {
                // The integer overload of Range excludes its upper bound, so next is 0 to 5 and
                // every value has a case.
                int next = UnityEngine.Random.Range(0, 6);
                Sounds effect;

                switch (next)
                {
                    case 0:
                        effect = Sounds.Explosion01;
                        break;
                    case 1:
                        effect = Sounds.Explosion02;
                        break;
                    case 2:
                        effect = Sounds.Explosion03;
                        break;
                    case 3:
                        effect = Sounds.Explosion04;
                        break;
                    case 4:
                        effect = Sounds.Explosion05;
                        break;
                    case 5:
                        effect = Sounds.Explosion06;
                        break;
                    default:
                        throw new ArgumentException();
                }

                GameObject go = ResourceManager.GetFromPool(effect);
                go.transform.position = position;
                IAudioSource source = go.GetComponentAs<IAudioSource>();
                // The lambda captures this source, so the delayed PlaySound acts on the same
                // pooled object.
                Timers.Wait(0.2f).Done(() => PlaySound(source));
            }
        }

        /// <summary>
        /// Damages each opposing unit whose collider overlaps the sphere, with damage falling off
        /// by squared distance from the impact point to that collider's surface.
        /// </summary>
        public void SplashDamage(Vector3 point, Vector3 normal)
        {
            //DamageLogic
            float qsplash = SplashRadius * SplashRadius;
            // Only the opposing body layer is searched: a player-owned damager looks at enemy
            // bodies, any other fraction at player bodies.
            string layer = OwnerFraction == Fractions.Player ? Layers.BodyEnemy.GetName() : Layers.BodyPlayer.GetName();
            int num = LayerMask.NameToLayer(layer);
            // NameToLayer returns a layer index, and shifting 1 by it builds a one-layer mask; for
            // example, layer 9 gives 512.
            int bitMask = 1 << num;

            // Tracks units already hit, so a unit with several colliders takes splash damage only
            // once.
            List<IUnit> damaged = new List<IUnit>();
            Collider[] cols = Physics.OverlapSphere(point, SplashRadius, bitMask);
            for (int i = 0; i < cols.Length; i++)
            {
                IUnit unit = cols[i].gameObject.GetComponentAs<IUnit>();
                if (unit != null && unit.Fraction != OwnerFraction && unit.Fraction != Fractions.Neutral && !damaged.Contains(unit))
                {
                    damaged.Add(unit);
                    Collider c = cols[i];
                    // The ray starts 10 units behind the blast point on the line toward the
                    // collider's pivot and aims at it, so it still meets the surface when the
                    // point lies inside the collider; the cast length of radius plus 20 covers
                    // that offset.
                    Ray ray = new Ray(point - (c.transform.position - point).normalized * 10, (c.transform.position - point).normalized);
                    RaycastHit hit;
                    if (c.Raycast(ray, out hit, this.SplashRadius + 20))
                    {
                        var dist = (point - hit.point).sqrMagnitude;
                        // Fraction is 1 minus squared distance over squared radius; with a radius
                        // of 4 and the surface 2 away, (16 - 4) / 16 = 0.75 of DamageValue.
                        var dam = (qsplash - dist) / qsplash;
                        HitInfo hitInfo = new HitInfo(DamageValue * dam, OwnerType, point, normal);
                        unit.TakeHit(hitInfo);
                    }
                }
            }

            //Fx
            WeaponHitEffectEnum hitEffect = WeaponEffectMapper.GetSplashEffect(OwnerType);
            // None means this owner type has no splash visual, and then it gets no sound either.
            if (hitEffect != WeaponHitEffectEnum.None)
            {
                GameObject go = ResourceManager.GetFromPool(hitEffect);
                go.transform.position = point;
                // The area explosion keeps its pooled rotation; every other effect is turned to
                // face along the surface normal.
                if (hitEffect != WeaponHitEffectEnum.AreaDamageExplosion)
                {
                    go.transform.LookAt(point + normal);
                }

                go.GetComponent<BlastEffectParticles>().Play();

                // Only the bazooka explosion gets a sound, and it plays at once, without the
                // direct-hit delay.
                if (hitEffect == WeaponHitEffectEnum.BazookaExplosion)
                {
                    int next = UnityEngine.Random.Range(0, 6);
                    Sounds effect;

                    switch (next)
                    {
                        case 0:
                            effect = Sounds.Explosion01;
                            break;
                        case 1:
                            effect = Sounds.Explosion02;
                            break;
                        case 2:
                            effect = Sounds.Explosion03;
                            break;
                        case 3:
                            effect = Sounds.Explosion04;
                            break;
                        case 4:
                            effect = Sounds.Explosion05;
                            break;
                        case 5:
                            effect = Sounds.Explosion06;
                            break;
                        default:
                            throw new ArgumentException();
                    }

                    GameObject source = ResourceManager.GetFromPool(effect);
                    source.transform.position = point;
                    IAudioSource audioSource = source.GetComponentAs<IAudioSource>();
                    PlaySound(audioSource);
                }

            }
        }

        /// <summary>
        /// Does nothing unless audio is enabled. Otherwise it registers the source, scales its
        /// default volume by the SFX setting (0.8 × 0.5 gives 0.4), and unregisters it once
        /// PlayAndDisable completes.
        /// </summary>
        private void PlaySound(IAudioSource audioSource)
        {
            if (AudioManager.Status == Status.Enabled)
            {
                AudioManager.RegisterSound(audioSource);
                audioSource.Volume = audioSource.DefaultVolume * AudioManager.SFXVolume;
                audioSource.PlayAndDisable().Done(() => AudioManager.UnregisterSound(audioSource));
            }
        }
    }
}
