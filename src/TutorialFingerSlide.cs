using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DaikonForge.Tween;
using Evtebex.Collections;
using Evtebex.Utils;

namespace Mars
{
	/// <summary>
	/// Loops a slide hint over a set of units. Appear sorts the targets, puts the finger on the
	/// first target's ground position and fades it in after Delay. Slide then hops to each
	/// following target every 0.1 s while the registered trail follows the finger. Disappear fades
	/// the finger out and starts Appear again. One UpdateTimer sequences every step, so Hide stops
	/// the loop by cancelling it. RegisterTrailController must run before the object updates or
	/// slides, because the trail is used without a null check.
	/// </summary>
	public class TutorialFingerSlide : MonoBehaviour, ITutorialSlideAction
	{
		public const float Delay = 2f;
		public Image ImageFinger;
		public ZeroList<IUnit> Targets;

		int CurrentTarget;
		Transform Transform;

		UpdateTimer StateTimer;

		SelectionTrailFinger TrailControllerFinger;

		void Awake()
		{
			Transform = transform;
			StateTimer = new UpdateTimer(gameObject);
		}

		void Update()
		{
			if (TrailControllerFinger.IsStarted)
			{
				TrailControllerFinger.MoveTrail(transform.position);
			}
		}

		public void Show(IList<IUnit> units)
		{
			gameObject.SetActive(true);

			Targets = new ZeroList<IUnit>(units);
			Appear();
		}

		public void Hide()
		{
			StateTimer.SetNOOP();
			gameObject.SetActive(false);
		}

		public void RegisterTrailController(SelectionTrailFinger trailController)
		{
			TrailControllerFinger = trailController;
		}

		void Appear()
		{
			Sort();
			Transform.position = Targets[0].GroundPosition;
			
			Tween<Color> tween = ImageFinger.TweenProperty<Color>("color")
				.SetDelay(Delay)
				.SetDuration(0.2f)
				.SetStartValue(new Color(1, 1, 1, 0))
				.SetEndValue(Color.white);
			
			tween.Play();
			// -1 marks the first Slide call, which starts the trail before the first hop.
			CurrentTarget = -1;
			// The first slide step waits for the delay plus the 0.2 s fade-in, so it begins once
			// the finger is fully visible.
			StateTimer.SetOnce(Delay + 0.2f, () => Slide());
		}

		void Slide()
		{
			if (CurrentTarget < 0)
			{
				TrailControllerFinger.StartTrail(transform.position);
			}

			CurrentTarget++;

			// With three targets, steps 0 and 1 tween to targets 1 and 2, and step 2 ends the
			// pass. With a single target the first step ends it at once.
			if (CurrentTarget >= Targets.Count - 1)
			{
				Disappear();

				TrailControllerFinger.StopTrail(transform.position);
				return;
			}
			
			Tween<Vector3> tween = transform.TweenPosition()
				.SetDelay(0f)
				.SetDuration(0.1f)
				.SetStartValue(transform.position)
				.SetEndValue(Targets[CurrentTarget + 1].GroundPosition);
				
			tween.Play();
			StateTimer.SetOnce(0.1f, () => Slide());
		}
		
		void Disappear()
		{
			Tween<Color> tween = ImageFinger.TweenProperty<Color>("color")
				.SetDelay(0f)
				.SetDuration(0.2f)
				.SetStartValue(Color.white)
				.SetEndValue(new Color(1, 1, 1, 0));
			
			tween.Play();
			
			StateTimer.SetOnce(0.2f, () => Appear());
		}

		void Sort()
		{
			Targets.Sort(CompareByPosition);
		}

		static int CompareByPosition(IUnit a, IUnit b)
		{
            // HACK:
			return (int)(
				a.GroundPosition.x - b.GroundPosition.x +
				a.GroundPosition.y - b.GroundPosition.y);
		}
	}
}
