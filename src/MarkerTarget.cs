/*
 * Shows a short-lived target marker under this object. Enable fetches a pooled FocusedTarget or
 * MarkerTarget prefab, parents it here and starts a two-second countdown, and Update releases the
 * marker when the countdown runs out. Every Enable call restarts the countdown, so repeated calls
 * keep the marker up.
 */
namespace Mars
{
    using Evtebex.Utils;
    using UnityEngine;

    public class MarkerTarget : MonoBehaviour
    {
        private const float LifeTime = 2.0f;

        public float InitialScale = 1f;

        private GameObject Marker;
        private float LifeTimeCountDown;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            this.ResourceManager = CompositionRoot.GetResourceManager();
        }

        /// <summary>
        /// An already active marker is kept even when isFocused asks for the other kind, and only
        /// the countdown is refreshed. The pooled prefab must carry a CursorMovement.
        /// </summary>
        public void Enable(bool isFocused)
        {
            this.LifeTimeCountDown = LifeTime;

            if (this.Marker != null && this.Marker.activeSelf)
            {
                return;
            }

            var mark = isFocused ? Markers.FocusedTarget : Markers.MarkerTarget;
            this.Marker = this.ResourceManager.GetFromPool(mark);
            this.Marker.transform.parent = this.transform;
            this.Marker.transform.localPosition = new Vector3(0, 0.1f, 0);
            this.Marker.transform.localEulerAngles = Vector3.zero;

            this.Marker.GetComponent<CursorMovement>().initialScale = this.InitialScale;
            this.Marker.SetActive(true);
        }

        private void Update()
        {
            if (this.LifeTimeCountDown > 0)
            {
                this.LifeTimeCountDown -= Time.deltaTime;

                if (this.LifeTimeCountDown <= 0)
                {
                    this.Disable();
                }
            }
        }

        private void OnDestroy()
        {
            if (this.Marker != null)
            {
                this.Marker.transform.parent = null;
                this.Marker.SetActive(false);
                this.Marker = null;
            }
        }

        /// <summary>
        /// Detaches and deactivates the marker and drops the reference, so the next Enable fetches
        /// one from the pool again.
        /// </summary>
        private void Disable()
        {
            if (this.Marker != null)
            {
                this.Marker.transform.parent = null;
                this.Marker.SetActive(false);
                this.Marker = null;
            }
        }
    }
}
