/*
 * Animates a defeat dialog in and out, and turns its Menu and Restart buttons into promises. Init
 * parks the dialog at anchored y 5000 with the icon at zero scale and the other elements
 * transparent. Show then chains the icon, background, message and button-text phases. Each phase
 * is a private method whose promise is resolved by one of its tweens. The wait methods attach one
 * click listener per button, and whichever button is clicked first clears both. Hide fades the
 * icon and background together, then calls Init again so the next Show starts from the same state.
 */
using UnityEngine;
using DaikonForge.Tween;
using Evtebex.Async;
using UnityEngine.UI;
using Evtebex.Utils;

namespace Mars.UI {
    /// <summary>
    /// Awake expects a CanvasGroup on the Background and on both buttons, and a Text child under
    /// each button. If one is missing, its cached field stays null and Init fails when Start runs.
    /// </summary>
    public class DefeatDialogBox : MonoBehaviour, IDefeatDialogBox {
        private const float ShowDuration = 0.5f;
        /// <summary>
        /// Holds 0.4 and has two uses: a tween duration in seconds, and in Init and ShowDialog the
        /// background's starting scale factor.
        /// </summary>
        private const float ScaleDuration = 0.4f;
        private const float HideHeight = 2000f;
        /// <summary>
        /// Horizontal button widths in UI units; ShowMessage widens both buttons from 65 to 400.
        /// </summary>
        private const float ButtonStartWidth = 65f;
        private const float ButtonEndWidth = 400f;

        /// <summary>
        /// Assigned in the Inspector; Awake caches the components below from these.
        /// </summary>
        public UnityEngine.UI.Button ButtonMenu;
        public UnityEngine.UI.Button ButtonRestart;
        public UnityEngine.UI.Image Background;
        public UnityEngine.UI.Image Icon;
        public CanvasGroup MessageText;

        private CanvasGroup ButtonMenuCanvas;
        private CanvasGroup ButtonRestartCanvas;
        private RectTransform ButtonMenuTransform;
        private RectTransform ButtonRestartTransform;
        private UnityEngine.UI.Text ButtonMenuText;
        private UnityEngine.UI.Text ButtonRestartText;

        private RectTransform IconTransform;

        private CanvasGroup BackgroundCanvas;

        private RectTransform SelfTransform;

        private AudioManager AudioManager;
        private ITimers Timers;

        /// <summary>
        /// Caches every component that the per-frame tween callbacks write to. It runs before
        /// Start, so Init can rely on these fields.
        /// </summary>
        private void Awake() {
            Timers = CompositionRoot.GetTimers();
            AudioManager = CompositionRoot.GetAudioManager();

            BackgroundCanvas = Background.GetComponent<CanvasGroup>();
            SelfTransform = GetComponent<RectTransform>();

            ButtonMenuCanvas = ButtonMenu.GetComponent<CanvasGroup>();
            ButtonMenuText = ButtonMenu.GetComponentInChildren<UnityEngine.UI.Text>();
            ButtonMenuTransform = ButtonMenu.GetComponent<RectTransform>();

            ButtonRestartCanvas = ButtonRestart.GetComponent<CanvasGroup>();
            ButtonRestartText = ButtonRestart.GetComponentInChildren<UnityEngine.UI.Text>();
            ButtonRestartTransform = ButtonRestart.GetComponent<RectTransform>();

            IconTransform = Icon.GetComponent<RectTransform>();
        }

        void Start() {
            Init();
        }

        /// <summary>
        /// ShowIcon runs first, and the background, the message with the widening buttons, and the
        /// button labels are chained after it in that order.
        /// </summary>
        public IPromise Show() {
            return ShowIcon()
                .Done(() => ShowDialog())
                .Then(() => ShowMessage())
                .Then(() => ShowButtonText());
        }

        /// <summary>
        /// The 0.4 s icon fade is started but not awaited, and it ends before the 0.5 s background
        /// fade. The background fade's completion resets the dialog and resolves the returned
        /// promise.
        /// </summary>
        public IPromise Hide() {
            HideIcon();
            return HideDialog();
        }

        /// <summary>
        /// Removes every listener from both buttons. A wait promise whose listener is removed this
        /// way is never resolved.
        /// </summary>
        public void Reset() {
            ButtonMenu.onClick.RemoveAllListeners();
            ButtonRestart.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Clearing earlier listeners first keeps a single pending promise per button. The handler
        /// calls Reset before resolving, which also removes the Restart listener, so after one
        /// click the other button's promise cannot resolve.
        /// </summary>
        public virtual IPromise WaitForMenuClick() {
            var deferred = new Deferred();
            ButtonMenu.onClick.RemoveAllListeners();
            ButtonMenu.onClick.AddListener(() => {
                Reset();
                deferred.Resolve();
                AudioManager.PlayOneShot(Sounds.ClickButton);
            });
            return deferred.Promise();
        }

        /// <summary>
        /// Mirrors WaitForMenuClick for the Restart button; a Restart click likewise detaches the
        /// Menu listener.
        /// </summary>
        public virtual IPromise WaitForRestartClick() {
            var deferred = new Deferred();
            ButtonRestart.onClick.RemoveAllListeners();
            ButtonRestart.onClick.AddListener(() => {
                Reset();
                deferred.Resolve();
                AudioManager.PlayOneShot(Sounds.ClickButton);
            });
            return deferred.Promise();
        }

        /// <summary>
        /// Restores the pre-show state that each Show phase animates from. The dialog sits at
        /// anchored y 5000 and the icon at zero scale with alpha 1. The background is at scale 0.4,
        /// every canvas group at alpha 0, the labels black and transparent, and the buttons 65
        /// units wide.
        /// </summary>
        private void Init() {
            IconTransform.localScale = Vector3.one;
            IconTransform.localPosition = Vector2.zero;
            // The icon alpha goes back to 1 because HideIcon faded it to 0; its RGB stays as
            // HideIcon left it.
            Icon.color = new Color(Icon.color.r, Icon.color.g, Icon.color.b, 1);
            SelfTransform.anchoredPosition = new Vector2(0, 5000);
            IconTransform.localScale = Vector2.zero;
            Background.transform.localScale = new Vector3(ScaleDuration, ScaleDuration, ScaleDuration);

            BackgroundCanvas.alpha = 0;
            MessageText.alpha = 0;
            ButtonMenuCanvas.alpha = 0;
            ButtonRestartCanvas.alpha = 0;
            ButtonMenuText.color = new Color(0, 0, 0, 0);
            ButtonRestartText.color = new Color(0, 0, 0, 0);
            ButtonMenuTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ButtonStartWidth);
            ButtonRestartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ButtonStartWidth);
        }

        /// <summary>
        /// Returns the dialog to its anchored origin, then grows the icon linearly from zero to
        /// full scale over 0.3 s and resolves on completion.
        /// </summary>
        private IPromise ShowIcon() {
            SelfTransform.anchoredPosition = new Vector2(0, 0);
            var deferred = new Deferred();
            var tween = Tween<Vector3>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(Vector2.zero)
                .SetEndValue(Vector2.one)
                .SetDuration(0.3f)
                .SetEasing(TweenEasingFunctions.Linear)
                .OnExecute(value => IconTransform.localScale = value);
            tween.OnCompleted(value => deferred.Resolve());
            tween.Play();
            return deferred.Promise();
        }

        /// <summary>
        /// Starts three 0.5 s tweens together with the same easing: scale from 0.4 to 1, Z rotation
        /// from 30 degrees to 0, and background alpha from 0 to 1. Only the alpha tween resolves
        /// the promise, but with equal start and duration all three end at once.
        /// </summary>
        private IPromise ShowDialog() {
            var deferred = new Deferred();

            var scaleTween = Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(ScaleDuration)
                .SetEndValue(1)
                .SetDuration(0.5f)
                .SetEasing(TweenEasingFunctions.EaseOutCirc)
                .OnExecute(value => Background.transform.localScale = new Vector3(value, value, value));
            scaleTween.Play();

            var rotateTween = Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(30)
                .SetEndValue(0)
                .SetDuration(0.5f)
                .SetEasing(TweenEasingFunctions.EaseOutCirc)
                .OnExecute(value => Background.transform.rotation = Quaternion.Euler(0, 0, value));
            rotateTween.Play();

            var alphaTween = Tween<float>
                            .Obtain()
                            .SetAutoCleanup(true)
                            .SetTimeScaleIndependent(true)
                            .SetStartValue(0)
                            .SetEndValue(1)
                            .SetDuration(0.5f)
                            .SetEasing(TweenEasingFunctions.EaseOutCirc)
                            .OnExecute(value => BackgroundCanvas.alpha = value);
            alphaTween.OnCompleted(value => {
                deferred.Resolve();
            });
            alphaTween.Play();

            return deferred.Promise(); 
        }

        /// <summary>
        /// The icon slides from the origin to (0, 500) over 0.4 s. After a 0.5 s delay, the message
        /// and buttons fade in while the buttons widen over 0.4 s. The width tween resolves the
        /// promise, about 0.9 s after the call.
        /// </summary>
        private IPromise ShowMessage() {
            var deferred = new Deferred();

            var showTween = Tween<Vector2>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(Vector2.zero)
                .SetEndValue(new Vector2(0, 500))
                .SetDuration(ScaleDuration)
                .SetEasing(TweenEasingFunctions.EaseInOutQuad)
                .OnExecute(value => IconTransform.anchoredPosition = value);
            showTween.Play();

            var alphaTween = Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetDelay(0.5f)
                .SetTimeScaleIndependent(true)
                .SetStartValue(0)
                .SetEndValue(1)
                .SetDuration(ScaleDuration)
                .SetEasing(TweenEasingFunctions.EaseInQuad)
                .OnExecute(value => {
                    MessageText.alpha = value;
                    ButtonMenuCanvas.alpha = value;
                    ButtonRestartCanvas.alpha = value;
                });
            alphaTween.Play();

            var tween = Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetDelay(0.5f)
                .SetTimeScaleIndependent(true)
                .SetStartValue(ButtonStartWidth)
                .SetEndValue(ButtonEndWidth)
                .SetDuration(ScaleDuration)
                .SetEasing(TweenEasingFunctions.EaseOutQuad)
                .OnExecute(value => {
                    ButtonMenuTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, value);
                    ButtonRestartTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, value);
                
                });
            tween.OnCompleted(value => {
                deferred.Resolve();
            });
            tween.Play();
            
            return deferred.Promise();
             
        }

        /// <summary>
        /// Fades both labels to opaque white over 0.4 s. Init left them black, but the switch to
        /// white happens while their alpha is still 0.
        /// </summary>
        private IPromise ShowButtonText() {
            var deferred = new Deferred();
            var tween = Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(0)
                .SetEndValue(1)
                .SetDuration(ScaleDuration)
                .SetEasing(TweenEasingFunctions.EaseOutQuad)
                .OnExecute(value => {
                    ButtonMenuText.color = new Color(1, 1, 1, value);
                    ButtonRestartText.color = new Color(1, 1, 1, value);  
                    
                });
            tween.OnCompleted(value => {
                deferred.Resolve();
            });
            tween.Play();
            
            return deferred.Promise();
        }

        /// <summary>
        /// Fades the background group from 1 to 0 over 0.5 s. Init runs before the promise
        /// resolves, so anything chained on Hide finds the dialog already reset.
        /// </summary>
        private IPromise HideDialog() {
            var deferred = new Deferred();
            var alphaTween = Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(1)
                .SetEndValue(0)
                .SetDuration(0.5f)
                .SetEasing(TweenEasingFunctions.EaseOutQuad)
                .OnExecute(value => BackgroundCanvas.alpha = value);
            alphaTween.OnCompleted(value => {
                Init();
                deferred.Resolve();
            });
            alphaTween.Play();
            return deferred.Promise();
        }
        /// <summary>
        /// Writes white with a falling alpha, replacing any tint the icon had. Init later restores
        /// only the alpha, so the icon stays white.
        /// </summary>
        private IPromise HideIcon() {
            var deferred = new Deferred();
            var alphaTween = Tween<float>
                .Obtain()
                .SetAutoCleanup(true)
                .SetTimeScaleIndependent(true)
                .SetStartValue(1)
                .SetEndValue(0)
                .SetDuration(ScaleDuration)
                .SetEasing(TweenEasingFunctions.EaseInQuad)
                .OnExecute(value => Icon.color = new Color(1, 1, 1, value));
            alphaTween.OnCompleted(value => {
                deferred.Resolve();
            });
            alphaTween.Play();

            return deferred.Promise();
        }
    }
}
