/*
 * Handles the death of an alien transport unit. It marks the unit dead, hides its markers, stops
 * movement and attack, freezes any rigidbody, and plays a pooled explosion at the unit's ground
 * position. Health.Die is called in the same call.
 */
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class AlienTransportBehaviour : AlienUnitBehaviour
    {
        private ITimers Timers;

        protected override void Awake()
        {
            base.Awake();
            Timers = CompositionRoot.GetTimers();
        }

        protected override void PrepareForDeath()
        {
            State = StateDead;
            Unit.HideMarkers();
            Mover.Stop();
            Attacker.StopAttack();
            // A kinematic body with collision detection turned off is no longer moved by physics
            // and no longer collides.
            if (rigidbody != null)
            {
                rigidbody.isKinematic = true;
                rigidbody.detectCollisions = false;
            }

            var prefab = ResourceManager.GetFromPool(DestroyEffects.AlienTransportExplosion);
            var effect = prefab.GetComponentAs<IEffect>();
            prefab.transform.position = Unit.GroundPosition;
            prefab.transform.rotation = transform.rotation;
            effect.Play();
            Health.Die();
        }
    }
}
