/*
 * An alien behaviour for the pterosaur that merges the watchers it is given and replaces the death
 * sequence with an immediate pooled explosion.
 */
using Mars.Animations;
using Mars.Effects;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class PterosaurBehaviour : AlienUnitBehaviour
    {
        /// <summary>
        /// Each watcher passed to SetWatcher is added here, and Watcher then exposes this
        /// composite, so the watchers accumulate instead of replacing each other.
        /// </summary>
        private Mars.Watcher.CompositeWatcher CompositeWatcher = new Mars.Watcher.CompositeWatcher();

        public override void SetWatcher(IWatcher watcher)
        {
            base.Awake();
            CompositeWatcher.Add(watcher);
            Watcher = CompositeWatcher;
        }

        protected override void PrepareForDeath()
        {
            State = StateDead;
            Unit.HideMarkers();
            Mover.Stop();
            Attacker.StopAttack();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            // The explosion is taken from a pool and placed at the unit's default aim point.
            PterosaurExplosion explosion = ResourceManager.GetFromPool<DestroyEffects, PterosaurExplosion>(DestroyEffects.PterosaurExplosion);
            explosion.transform.position = Unit.GetDefaultAimPoint();
            explosion.Play();
            // Health dies right away rather than after an animation.
            Health.Die();
            Sound.Die();
        }
    }
}
