/*
 * Wraps a MeshRenderer so an IFadeMateralCollection on the same game object can set its material:
 * Awake registers with the collection, which then calls SetSharedMaterial.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;

    public class FadeMaterialController : MonoBehaviour, IMaterialController
    {
        private Renderer Renderer;

        void Awake()
        {
            this.Renderer = this.GetComponent<MeshRenderer>();
            var fades = this.gameObject.GetComponentAs<IFadeMateralCollection>();
            if (fades != null)
            {
                fades.Add(this);
            }
        }

        public void SetSharedMaterial(Material material)
        {
            // Assigns the shared material, so the collection's own material object is used
            // directly.
            this.Renderer.sharedMaterial = material;
        }

        public void SetActive(bool status)
        {
            this.gameObject.SetActive(status);
        }
    }
}
