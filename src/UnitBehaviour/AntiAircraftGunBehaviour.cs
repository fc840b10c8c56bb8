/*
 * On death, runs the base teardown, stops mover and weapon, and plays a pooled explosion effect
 * posed like the turret. The model is hidden 0.1 s later. When the effect's restore delay ends,
 * RestorePlaceholderIfNeeded runs. When its lifetime ends, the model is shown again and only then
 * is Health.Die called.
 */
using Mars.Effects;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class AntiAircraftGunBehaviour : TurretBehaviour
    {
        /// <summary>
        /// The rotations of Base and GunTubesPivot are copied onto the effect's transform and tube
        /// pivot.
        /// </summary>
        public Transform Base;
        public Transform GunTubesPivot;

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();
            Mover.Stop();
            Attacker.StopAttack();

            var effectNode = ResourceManager.GetFromPool(DestroyEffects.HumanAirTurretExplosion);
            var effect = effectNode.GetComponentAs<HumanAirTurretExplosion>();
            effect.transform.position = transform.position;
            effect.transform.rotation = Base.rotation;
            effect.GunTubesPivot.rotation = GunTubesPivot.rotation;
            effect.Play();
            // Hide is delayed by 0.1 s, and Show is called only in the lifetime callback, just
            // before Health.Die.
            Timers.Wait(0.1f)
                .Done(() => Appearance.Hide());
            effect.WaitRestorePlaceholderDelay()
                .Done(RestorePlaceholderIfNeeded);
            effect.WaitLifeTime()
                .Done(() =>
                      {
                          Appearance.Show();
                          Health.Die();
                      });
        }
    }
}
