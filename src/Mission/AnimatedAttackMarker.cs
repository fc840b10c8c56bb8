using UnityEngine;

namespace Mars.Mission
{
    /// <summary>
    /// Spins three rings around the Y axis every frame. Unscaled time keeps them turning even when
    /// the time scale is zero.
    /// </summary>
    public class AnimatedAttackMarker : MonoBehaviour
    {
        private const float ParticleScaleFactor = 0.48f;

        public Transform Circle1;
        public Transform Circle2;
        public Transform Circle3;

        // Speed of rotation in degree per second
        public float Circle1Speed;
        public float Circle2Speed;
        public float Circle3Speed;

        // We can use this field to scale the particle system.
        private ParticleSystem AuraParticle; 

        private void Awake()
        {
            AuraParticle = GetComponentInChildren<ParticleSystem>();
        }

        void Update()
        {
            // Negative angle, so a positive speed turns the ring the opposite way to Unity's
            // positive Y rotation.
            Circle1.Rotate(0, -Circle1Speed * Time.unscaledDeltaTime, 0);
            Circle2.Rotate(0, -Circle2Speed * Time.unscaledDeltaTime, 0);
            Circle3.Rotate(0, -Circle3Speed * Time.unscaledDeltaTime, 0);
        }

        /// <summary>
        /// Particle start size follows the scale: scale 6 gives 6 * 0.48 = 2.88. Needs a
        /// ParticleSystem in a child object.
        /// </summary>
        public void SetScale(float scale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
            AuraParticle.startSize = scale * ParticleScaleFactor;
        }
    } // end class
} // end namespace
