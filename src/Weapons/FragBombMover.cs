using Mars.GameProperties;
using UnityEngine;

namespace Mars.Weapons
{
    /// <summary>
    /// A pooled fragment bomb. It flies at its owner's projectile speed to where the target stood
    /// when it was shot, bursts there with its owner's damage over the owner's splash radius, and
    /// goes back to the pool.
    /// </summary>
    public class FragBombMover : MonoBehaviour
    {
        private Vector3 Destination;
        private float Speed;
        private Damager Damager;

        public void Shot(IUnit owner, IUnit target, Vector3 from)
        {
            // The damager copies the owner's type and fraction now, so the burst counts even if the
            // owner dies during the flight.
            Damager = new Damager(owner, owner.Properties.Get<Damage>(), owner.Properties.Get<SplashRadius>());
            Speed = owner.Properties.Get<ProjectileSpeed>();
            Destination = target.GroundPosition;
            transform.position = from;
            transform.rotation = Quaternion.LookRotation(Destination - from);
        }

        private void Update()
        {
            transform.position = Vector3.MoveTowards(transform.position, Destination, Speed * Time.deltaTime);
            if (transform.position == Destination)
            {
                Damager.SplashDamage(Destination, Vector3.up);
                gameObject.SetActive(false);
            }
        }
    }
}
