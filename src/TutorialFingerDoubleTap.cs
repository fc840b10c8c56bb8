/*
 * Loops a double-tap hint: after the start delay it plays Move, then TouchDouble, then waits
 * AnimationRepeatDelay and repeats. Two timers drive the loop. One handles the start delay, and
 * the other waits out each clip's length or the repeat pause. Touch fires as the tap clip begins
 * and TouchEnd fires when it ends. Hide cancels both timers before it deactivates the object, so
 * no pending step restarts the loop.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars
{
	public class TutorialFingerDoubleTap : MonoBehaviour, ITutorialDoubleAction
	{
		public event System.Action Touch = delegate{};
		public event System.Action TouchEnd = delegate{};

		public float AnimationStartDelay;
		public float AnimationRepeatDelay = 2f;

		public Animator Animator;

		UpdateTimer OnCompleteTimer;
		UpdateTimer StartDelayTimer;

		void Awake()
		{
			OnCompleteTimer = new UpdateTimer(gameObject);
			StartDelayTimer = new UpdateTimer(gameObject);
		}

		void Start()
		{
		}

		public void Show(Vector3 position)
		{
            gameObject.SetActive(true);

			transform.position = position;

			StartDelayTimer.SetOnce(AnimationStartDelay, () => PlayAnimationMove());
		}
		
		public void Hide()
		{
			StartDelayTimer.SetNOOP();
			OnCompleteTimer.SetNOOP();

			gameObject.SetActive(false);
		}
		
		void OnCompleteOnce(string animationName, System.Action callback)
		{
			Animator.Play(animationName, 0, 0f);
			// Evaluating the animator at zero time makes the newly played state current, so the
			// length read next belongs to this clip and not the previous one.
			Animator.Update(0f);
			float duration = Animator.GetCurrentAnimatorStateInfo(0).length;
			OnCompleteTimer.SetOnce(duration, callback);
		}

		void PlayAnimationMove()
		{
			OnCompleteOnce("Move", () => PlayAnimationTouch());
		}

		void PlayAnimationTouch()
		{
			Touch.Invoke();

			OnCompleteOnce("TouchDouble", () => PlayAnimationIdle());
		}

		void PlayAnimationIdle()
		{
			TouchEnd.Invoke();

			OnCompleteTimer.SetOnce(AnimationRepeatDelay, () => PlayAnimationMove());
		}
	}
}
