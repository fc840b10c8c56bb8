using Evtebex.Utils;
using UnityEngine;

namespace Mars.Effects
{
    /// <summary>
    /// Hands its MeshRenderer's material slot to an IBurnMaterialCollection on this object or a
    /// parent, which then swaps in the burn material and toggles this object.
    /// </summary>
    public class BurnMaterialController : MonoBehaviour, IMaterialController
    {
        private Renderer Renderer;

        public BurnMaterialController()
        {
        }

        private void Awake()
        {
            Renderer = gameObject.GetComponent<MeshRenderer>();
            IBurnMaterialCollection collection = gameObject.GetComponentAs<IBurnMaterialCollection>();
            if(collection != null)
                collection.Add(this);
        }

        public void SetSharedMaterial(Material material)
        {
            Renderer.sharedMaterial = material;
        }

        public void SetActive(bool status)
        {
            gameObject.SetActive(status);
        }
    }
}
