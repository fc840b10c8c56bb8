using UnityEngine;

namespace Mars.Weapons
{
    public interface IProjectile2 : ITransformProvider
    {
        /// <summary>
        /// Target, owner fraction, speed, damage and splash radius are all passed in this single
        /// call.
        /// </summary>
        void Launch( IUnit target, Fractions ownerFraction, float speed, float damage, float splashRadius );
    }
}
