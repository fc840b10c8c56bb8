/*
 * Shows an animated tutorial pointer over this object. MarkerTutorial takes a pooled
 * MarkerTutorialDispatcher, parents it here and calls its Play. Play forwards a bob height to the
 * top part and a scale to the bottom part. Each part finds the dispatcher above it in Awake and
 * registers itself, so both must have woken before Play runs.
 */
namespace Mars
{
    using DaikonForge.Tween;
    using Evtebex.Utils;
    using UnityEngine;

    public class MarkerTutorial : MonoBehaviour
    {
        public float InitialScale = 1.0f;
        public float TopMarkerHeight = 0.5f;

        private MarkerTutorialDispatcher Marker;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            this.ResourceManager = CompositionRoot.GetResourceManager();
        }

        /// <summary>
        /// The new scale and height only take effect if no marker is currently held. Otherwise Show
        /// returns early and the existing marker keeps its old settings.
        /// </summary>
        public void Initialize(float scale, float height)
        {
            this.InitialScale = scale;
            this.TopMarkerHeight = height;

            this.Show();
        }

        public void Show()
        {
            if (this.Marker != null)
            {
                return;
            }

            this.Marker = this.ResourceManager.GetFromPool<Markers, MarkerTutorialDispatcher>(Markers.MarkerTutorial);
            this.Marker.transform.parent = this.transform;
            this.Marker.transform.localPosition = new Vector3(0, 0.1f, 0);
            this.Marker.transform.rotation = Quaternion.Euler(Vector3.zero);

            var topPosition = new Vector3(0, this.TopMarkerHeight, 0);
            this.Marker.Play(topPosition, this.InitialScale);
        }

        /// <summary>
        /// Leaves the marker unparented and inactive and clears the reference, so a later Show
        /// fetches one again.
        /// </summary>
        public void Hide()
        {
            if (this.Marker != null)
            {
                this.Marker.transform.parent = null;
                this.Marker.gameObject.SetActive(false);
                this.Marker = null;
            }
        }

        private void OnDestroy()
        {
            if (this.Marker != null)
            {
                this.Marker.transform.parent = null;
                this.Marker.gameObject.SetActive(false);
                this.Marker = null;
            }
        }
    }

    public class MarkerTutorialBottom : MonoBehaviour
    {
        private CursorMovement CursorMovement;

        private void Awake()
        {
            this.CursorMovement = this.GetComponent<CursorMovement>();

            // GetComponentInParent also searches this object itself. A dispatcher must exist here
            // or above, or the assignment throws.
            var controller = this.GetComponentInParent<MarkerTutorialDispatcher>();
            controller.BottomMarker = this;
        }

        public void Play(float scale)
        {
            this.CursorMovement.initialScale = scale;
        }
    }

    public class MarkerTutorialDispatcher : MonoBehaviour
    {
        public MarkerTutorialTop TopMarker { get; set; }
        public MarkerTutorialBottom BottomMarker { get; set; }

        public void Play(Vector3 topPosition, float initialScale)
        {
            this.TopMarker.Play(topPosition);
            this.BottomMarker.Play(initialScale);
        }
    }

    public class MarkerTutorialTop : MonoBehaviour
    {
        private const float Duration = 0.8f;

        private readonly Vector3 Offset = new Vector3(0, 0.6f, 0);

        private void Awake()
        {
            var controller = this.GetComponentInParent<MarkerTutorialDispatcher>();
            controller.TopMarker = this;
        }

        /// <summary>
        /// Places the part at position and then ping-pongs it toward position plus Offset with sine
        /// easing and a 0.8-second duration. With a height of 0.5, it moves between local y 0.5 and
        /// 1.1.
        /// </summary>
        public void Play(Vector3 position)
        {
            this.transform.localPosition = position;

            var easingFunction = DaikonForge.Tween.TweenEasingFunctions.GetFunction(DaikonForge.Tween.EasingType.SineEaseInOut);
            var tween = this.transform.TweenPosition(true);

            tween.EndValue = position + this.Offset;
            tween.Duration = Duration;
            tween.Easing = easingFunction;
            tween.LoopType = DaikonForge.Tween.TweenLoopType.Pingpong;
            tween.Play();
        }
    }
}
