/*
 * Turns a dying alien air turret into a pooled explosion whose center, left and right parts copy
 * the turret's current rotations. The turret model is hidden 0.05 seconds later. The placeholder
 * restore and Health.Die are chained on the effect's own promises, so the unit only dies once the
 * effect's life time ends.
 */
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class AlienAirTurretBehaviour : TurretBehaviour
    {
        /// <summary>
        /// Set in the scene; PrepareForDeath copies each of these rotations onto the explosion part
        /// with the same name.
        /// </summary>
        public UnityEngine.Transform Left;
        public UnityEngine.Transform Right;
        public UnityEngine.Transform Center;

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();

            Mover.Stop();
            
            Attacker.StopAttack();

            var prefab = ResourceManager.GetFromPool(DestroyEffects.AlienAirTurretExplosion);
            var effect = prefab.GetComponentAs<AlienAirTurretExplosion>();
            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            effect.Center.rotation = Center.rotation;
            effect.Left.rotation = Left.rotation;
            effect.Right.rotation = Right.rotation;
            effect.Play();
            Timers.Wait(0.05f)
                .Done(() => Appearance.Hide());
            effect.WaitRestorePlaceholderDelay()
                .Done(RestorePlaceholderIfNeeded);
            effect.WaitLifeTime()
                .Done(() =>
                      {
                          // The model is shown again right before Health.Die, undoing the hide
                          // done 0.05 seconds after the explosion started.
                          Appearance.Show();
                          Health.Die();
                      });
        }
    }
}
