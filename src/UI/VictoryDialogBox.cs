using UnityEngine;
using DaikonForge.Tween;
using Evtebex.Async;

namespace Mars.UI {
    /// <summary>
    /// Victory dialog, the one-button sibling of DefeatDialogBox: the icon grows, the background
    /// fades in, then the message and the button. Init parks it off-screen between uses, so each
    /// Show starts from the same values. Every tween is time-scale independent.
    /// </summary>
    public class VictoryDialogBox : MonoBehaviour, IVictoryDialogBox {
        private const float IconDuration = 0.3f;
        private const float ShowDuration = 0.5f;
        private const float MessageDuration = 0.4f;
        private const float HideHeight = 5000f;

        public UnityEngine.UI.Button ButtonContinue;
        public UnityEngine.UI.Image Background;
        public UnityEngine.UI.Image Icon;
        public CanvasGroup MessageText;

        private CanvasGroup BackgroundCanvas;
        private CanvasGroup ButtonContinueCanvas;
        private RectTransform IconTransform;
        private RectTransform SelfTransform;

        private AudioManager AudioManager;

        /// <summary>
        /// Background and ButtonContinue each need a CanvasGroup.
        /// </summary>
        private void Awake() {
            AudioManager = CompositionRoot.GetAudioManager();

            BackgroundCanvas = Background.GetComponent<CanvasGroup>();
            ButtonContinueCanvas = ButtonContinue.GetComponent<CanvasGroup>();
            IconTransform = Icon.GetComponent<RectTransform>();
            SelfTransform = GetComponent<RectTransform>();

            // Parked from the start, so a Show right after creation is not undone.
            Init();
        }

        /// <summary>
        /// The returned promise resolves once the button has faded in.
        /// </summary>
        public IPromise Show() {
            // Moving back to the origin is what makes the dialog visible.
            SelfTransform.anchoredPosition = Vector2.zero;
            return Animate(0, 1, IconDuration, value => IconTransform.localScale = new Vector3(value, value, 1))
                .Then(() => Animate(0, 1, ShowDuration, value => BackgroundCanvas.alpha = value))
                .Then(() => Animate(0, 1, MessageDuration, value => {
                    MessageText.alpha = value;
                    ButtonContinueCanvas.alpha = value;
                }));
        }

        /// <summary>
        /// Init runs before the promise resolves, so callers already see the parked state.
        /// </summary>
        public IPromise Hide() {
            return Animate(1, 0, ShowDuration, value => {
                BackgroundCanvas.alpha = value;
                MessageText.alpha = value;
                ButtonContinueCanvas.alpha = value;
            }).Done(Init);
        }

        public void Reset() {
            ButtonContinue.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Only the newest waiter listens to the button; an earlier returned promise then never
        /// resolves. The click resolves before the sound plays.
        /// </summary>
        public IPromise WaitForClick() {
            var deferred = new Deferred();
            ButtonContinue.onClick.RemoveAllListeners();
            ButtonContinue.onClick.AddListener(() => {
                Reset();
                deferred.Resolve();
                AudioManager.PlayOneShot(Sounds.ClickButton);
            });
            return deferred.Promise();
        }

        private void Init() {
            SelfTransform.anchoredPosition = new Vector2(0, HideHeight);
            IconTransform.localScale = Vector3.zero;
            BackgroundCanvas.alpha = 0;
            MessageText.alpha = 0;
            ButtonContinueCanvas.alpha = 0;
        }

        private IPromise Animate(float from, float to, float duration, TweenAssignmentCallback<float> apply) {
            var deferred = new Deferred();
            Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(from)
                .SetEndValue(to)
                .SetDuration(duration)
                .SetEasing(TweenEasingFunctions.EaseOutQuad)
                .OnExecute(apply)
                .OnCompleted(tween => deferred.Resolve())
                .Play();
            return deferred.Promise();
        }
    }
}
