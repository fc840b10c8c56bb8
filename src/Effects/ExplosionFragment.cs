/*
 * Physics piece of an explosion model that records its starting local pose and registers with an
 * IExplosionFragmentCollection on its own game object. The collection calls Reset before each
 * explosion to put the piece back in place, then turns off kinematic mode so forces can move it.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;

    public class ExplosionFragment : MonoBehaviour, IExplosionFragment
    {                
        private Transform Transform;        
        private Vector3 StartLocalPosition;
        private Quaternion StartLocalRotation;

        public Rigidbody RigidBody { get; private set; }

        private void Awake()
        {
            this.Transform = this.transform;
            this.StartLocalPosition = this.Transform.localPosition;
            this.StartLocalRotation = this.Transform.localRotation;

            this.RigidBody = this.GetComponent<Rigidbody>();
            var fragments = this.gameObject.GetComponentAs<IExplosionFragmentCollection>();
            if (fragments != null)
            {
                fragments.Add(this);
            }
        }
        
        /// <summary>
        /// Velocity is not cleared here; PterosaurExplosion zeroes it right after calling Reset.
        /// </summary>
        public void Reset()
        {
            this.RigidBody.isKinematic = true;
            this.Transform.localPosition = this.StartLocalPosition;
            this.Transform.localRotation = this.StartLocalRotation;
        }        
    }
}
