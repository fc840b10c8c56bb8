/*
 * Turret death stores the watcher it is given, so the explosion can copy the barrel's rotation. It
 * then stops moving, watching and attacking, and the explosion effect drives the timing. The model
 * hides after 0.05 seconds, a placeholder may be restored after the effect's delay, and at the end
 * of the effect's lifetime the model is shown again just before Health.Die.
 */
namespace Mars.UnitBehaviour
{
    using Mars.Effects;
    using Evtebex.Utils;
    using UnityEngine;

    public class HumanTurretBehaviour : TurretBehaviour
    {
        private IWatcher BarrelWatcher;

        public override void SetWatcher(IWatcher watcher)
        {
            BarrelWatcher = watcher;
            base.SetWatcher(watcher);
        }

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();
            Mover.Stop();
            this.Watcher.Stop();
            Attacker.StopAttack();
            Animator.StopAttack();
            var effect = ResourceManager.GetFromPool<DestroyEffects>(DestroyEffects.HumanTurretExplosion);
            var turret = effect.GetComponentAs<HumanTurretExplosion>();
            effect.transform.position = transform.position;
            // Rotation comes from the barrel watcher, not the turret body, so the explosion faces
            // where the barrel was pointing.
            effect.transform.rotation = BarrelWatcher.Rotation;
            turret.Play();
            Timers.Wait(0.05f).Done(() =>
            {
                Appearance.Hide();
            });
            turret.WaitRestorePlaceholderDelay().Done(RestorePlaceholderIfNeeded);
            turret.WaitLifeTime().Done(() =>
            {
                Appearance.Show();
                Health.Die();
            });
        }
    }
}
