using UnityEngine;

namespace Mars
{
    /// <summary>
    /// The point where a unit's explosions are shown; it joins the unit's behaviour in Awake.
    /// </summary>
    public class ExplosionPoint : MonoBehaviour, IExplosionPoint
    {
        private void Awake()
        {
            GetComponentInParent<IExplosionPointCollection>().Add(this);
        }

        public Vector3 Get()
        {
            return transform.position;
        }
    }
}
