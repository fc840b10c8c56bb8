/*
 * Health for tanks: on top of the base hit handling, every hit plays a pooled explosion particle
 * system at a point supplied by a child ExplosionPoint.
 */
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class TankHealth : Health
    {
        private ExplosionPoint ExplosionPoint;
        
        public TankHealth()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            // Searched among the children, so an ExplosionPoint must sit at or below this object.
            ExplosionPoint = GetComponentInChildren<ExplosionPoint>();
        }

        public override void Hit(HitInfo info)
        {
            base.Hit(info);

            GameObject go = ResourceManager.GetFromPool(WeaponHitEffectEnum.Explosion01);
            ParticleSystem explosion = go.GetComponent<ParticleSystem>();
            explosion.transform.position = ExplosionPoint.Get();
            explosion.Play();
        }
    }
}
