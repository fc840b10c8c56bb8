using UnityEngine;

namespace Evtebex.Utils
{
    /// <summary>
    /// Loads prefabs and clips by enum value. A value's resource path is "&lt;enum type name&gt;/&lt;value name&gt;".
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Hands out an inactive pooled instance, activated again, or a new instance that joins the pool.
        /// </summary>
        GameObject GetFromPool<TEnum>( TEnum value );
        TC GetFromPool<TEnum, TC>( TEnum value );

        /// <summary>
        /// A new instance that is not pooled.
        /// </summary>
        GameObject CreatePrefabInstance<TEnum>( TEnum value );
        TC CreatePrefabInstance<TEnum, TC>( TEnum value );

        AnimationClip LoadAnimationClip<TEnum>( TEnum value );

        /// <summary>
        /// Puts one inactive instance of every value of TEnum in the pool.
        /// </summary>
        void WarmAll<TEnum>();
    }
}
