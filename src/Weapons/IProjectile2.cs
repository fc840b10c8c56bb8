using UnityEngine;

namespace Mars.Weapons
{
    public interface IProjectile2 : ITransformProvider
    {
        /// <summary>
        /// Target, owner fraction, speed, damage and splash radius are all passed in this single
        /// call. A splash radius of 0, the default, means only the target takes damage.
        /// </summary>
        void Launch( IUnit target, Fractions ownerFraction, float speed, float damage, float splashRadius = 0 );
    }
}
