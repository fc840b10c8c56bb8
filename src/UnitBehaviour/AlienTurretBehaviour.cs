/*
 * Handles the death of an alien turret. SetWatcher keeps the watcher so PrepareForDeath can copy
 * its Rotation onto the explosion's barrel. After movement and attack stop, a pooled explosion
 * plays at the turret's pose and the model is hidden 0.2 seconds later. The placeholder restore
 * and Health.Die follow the effect's delay and life-time promises.
 */
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class AlienTurretBehaviour : TurretBehaviour
    {
        public override void SetWatcher(IWatcher watcher)
        {
            // Stored before the base call so BarrelWatcher is available to PrepareForDeath;
            // SetWatcher must run before the turret dies.
            BarrelWatcher = watcher;
            base.SetWatcher(watcher);
        }

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();

            Mover.Stop();

            Attacker.StopAttack();

            var prefab = ResourceManager.GetFromPool(DestroyEffects.AlienTurretExplosion);
            var effect = prefab.GetComponentAs<AlienTurretExplosion>();
            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            effect.Barrel.rotation = BarrelWatcher.Rotation;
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

        private IWatcher BarrelWatcher;
    }
}
