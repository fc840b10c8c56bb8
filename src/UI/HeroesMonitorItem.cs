/*
 * Drives one unit entry in a heroes monitor. It fades the whole widget through its CanvasGroup,
 * slides it to layout positions, colours a health bar and plays a pulsing damage glow. Show, Hide
 * and TweenToPosition each return a promise that resolves when their tween completes, so callers
 * can chain work after the animation. The glow is a small state machine: Glow starts a fade-in,
 * tween completion callbacks move GlowState between steps, and Update decides each frame whether
 * to pulse again or fade out from the remaining GlowTimeOut.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	public class HeroesMonitorItem : MonoBehaviour
	{
		/// <summary>
		/// Glow phases. Only BeginAnimation and Animated make Update act; in the other phases
		/// Update waits for a tween callback to move the state on.
		/// </summary>
		private enum State
		{
			Idle,
			FadeIn,
			BeginAnimation,
			Animated,
			FadeOut
		}

		/// <summary>
		/// Pulse time granted by each Glow call. It only counts down while the state is Animated,
		/// and it uses unscaled time.
		/// </summary>
		private const float GlowTime = 2f; // seconds
		private const float GlowMinIntensity = 0.5f;
		private const float GlowFadeDuration = 0.3f;
		private const float GlowAnimationDuration = 0.5f;

		public Button WidgetButton;
		public Image ImageWidget;
		public Image HealthBarImage;
		public Image InnerGlowImage;
		public Image OuterGlowImage;

		private CanvasGroup CanvasGroup;
		private Tween<Vector3> PositionTween;
		private Tween<float> AlphaTween = new Tween<float>();
		private Tween<float> GlowTween = new Tween<float>();
		private TriColorGradient TriColorGradient;
		private State GlowState;
		private float GlowTimeOut;
		
		private void Awake()
		{
			CanvasGroup = GetComponent<CanvasGroup>();
			PositionTween = transform.TweenPosition(true);

			TriColorGradient = new TriColorGradient();
			
			// The widget starts with the glow fully hidden: alpha 0 and the outer glow shrunk to
			// 0.6 scale.
			SetGlowIntensity(0);
		}

		private void Update()
		{
			switch(GlowState)
			{
				case State.FadeIn:
				{
					break;
				}
					
				case State.BeginAnimation:
				{
					// While time remains, another pulse starts. One pulse runs 0.35 s down to 0.5
					// intensity and 0.15 s back up, so the 2 s timeout gives about four pulses.
					if(GlowTimeOut > 0)
					{
						AnimateGlow();
					}
					else
					{
						FadeOutGlow();
					}
						
					break;
				}
				
				case State.Animated:
				{
					if(GlowTimeOut > 0)
					{
						GlowTimeOut -= Time.unscaledDeltaTime;
					}
						
					break;
				}
					
				case State.FadeOut:
				{
					break;
				}
			}
		}

		public IPromise Show(Sprite unitIcon, float duration)
		{
			var deferred = new Deferred();
			
			ImageWidget.sprite = unitIcon;
			
			// Stopping first lets Show interrupt a running Hide. The fade always restarts from
			// fully transparent, not from the current alpha.
			AlphaTween.Stop();
			AlphaTween
				.SetDuration(duration)
				.SetStartValue(0)
				.SetEndValue(1)
				.OnExecute(value => CanvasGroup.alpha = value)
				.OnCompleted(tween => deferred.Resolve())
				.Play();

			return deferred;
		}

		public IPromise Hide(float duration)
		{
			var deferred = new Deferred();

			AlphaTween.Stop();
			AlphaTween
				.SetDuration(duration)
				.SetStartValue(1)
				.SetEndValue(0)
				.OnExecute(value => CanvasGroup.alpha = value)
				.OnCompleted(tween => deferred.Resolve())
				.Play();

			return deferred;
		}

		public void Glow()
		{
			GlowTimeOut = GlowTime;
			// A repeat call while glowing only refills the timeout, which extends the pulsing.
			// During FadeOut it does not restart the glow.
			if(GlowState == State.Idle)
			{
				FadeInGlow();
			}
		}

		public void SetHealth(float health)
		{
			HealthBarImage.fillAmount = health;
			HealthBarImage.color = TriColorGradient.GetColor(health);
		}

		public IPromise TweenToPosition(Vector3 targetLocalPosition, float duration)
		{
			var deferred = new Deferred();
			
			PositionTween.Stop();
			PositionTween
				.SetDuration(duration)
				.SetStartValue(transform.localPosition)
				.SetEndValue(targetLocalPosition)
				.OnCompleted(tween => deferred.Resolve())
				;
			PositionTween.Play();

			return deferred;
		}

		private void FadeInGlow()
		{
			GlowState = State.FadeIn;
			GlowTween.Stop();
			GlowTween
				.SetDuration(GlowFadeDuration)
				.SetStartValue(0)
				.SetEndValue(1)
				.OnExecute(value => SetGlowIntensity(value))
				.OnCompleted(tween => GlowState = State.BeginAnimation)
				;
			GlowTween.Play();
		}

		private void FadeOutGlow()
		{
			GlowState = State.FadeOut;
			GlowTween.Stop();
			GlowTween
				.SetDuration(0.6f)
				.SetStartValue(1)
				.SetEndValue(0)
				.OnExecute(value => SetGlowIntensity(value))
				.OnCompleted(tween => GlowState = State.Idle)
				;
			GlowTween.Play();
		}

		private void AnimateGlow()
		{
			GlowState = State.Animated;
			GlowTween.Stop();
			GlowTween
				.SetDuration(0.35f)
				.SetStartValue(1)
				.SetEndValue(GlowMinIntensity)
				.OnExecute(value => SetGlowIntensity(value))
				.OnCompleted(tween => AnimateGlowUp())
				;
			GlowTween.Play();
		}

		private void AnimateGlowUp()
		{
			GlowTween.Stop();
			GlowTween
				.SetDuration(0.15f)
				.SetStartValue(GlowMinIntensity)
				.SetEndValue(1)
				.OnExecute(value => SetGlowIntensity(value))
				.OnCompleted(tween => GlowState = State.BeginAnimation)
				;
			GlowTween.Play();
		}

		private void SetGlowIntensity(float alpha)
		{
			var innerColor = InnerGlowImage.color;
			var outerColor = OuterGlowImage.color;
			innerColor.a = alpha;
			outerColor.a = alpha;
			InnerGlowImage.color = innerColor;
			OuterGlowImage.color = outerColor;

			// The outer glow grows with intensity; for example, alpha 0.5 gives scale 0.8.
			var outerScale = Mathf.Lerp(0.6f, 1, alpha);
			OuterGlowImage.transform.localScale = new Vector3(outerScale, outerScale, outerScale);
		}

		internal void AddClickListener(System.Action onClick)
		{
			WidgetButton.onClick.AddListener(() => onClick());
		}
	}
}
