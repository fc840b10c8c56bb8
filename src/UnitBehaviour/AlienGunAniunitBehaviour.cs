/*
 * Turns a dying alien anti-unit gun into a pooled explosion whose horizontal rotation and barrel
 * copy the gun's current ones. Before that it stops movement, plays the death animation and stops
 * attacking. The model is hidden 0.2 seconds later. The placeholder restore follows the effect's
 * delay promise, and Health.Die follows its life-time promise, with the model shown again first.
 */
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class AlienGunAniunitBehaviour : TurretBehaviour
    {
        /// <summary>
        /// Set in the scene; their rotations are copied onto the explosion's Barrel and
        /// HorizontalRotation.
        /// </summary>
        public UnityEngine.Transform Barrel;
        public UnityEngine.Transform RotateHorizontal;

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();

            Mover.Stop();

            Animator.Die();

            Attacker.StopAttack();

            var prefab = ResourceManager.GetFromPool(DestroyEffects.AlienGunAntiunitExplosion);
            var effect = prefab.GetComponentAs<AlienGunAntiunitExplosion>();
            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            effect.HorizontalRotation.rotation = RotateHorizontal.rotation;
            effect.Barrel.rotation = Barrel.rotation;
            effect.Play();
            Timers.Wait(0.2f)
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
