/*
 * Plays bazooka soldier clips through Unity's Animation component. Awake loads one clip for each
 * Bazooka enum value, and later lookups use the enum's GetName, so each clip's name must match it.
 * Current records the last requested clip. A one-shot timer offers a random boring clip three to
 * ten seconds after Idle, but only while Current is still Idle. A second timer serves
 * OnCompleteOnce using the current clip's length.
 */
using Evtebex.Utils;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mars.Animations
{
	public class BazookaAnimator : MonoBehaviour, IAnimator
	{
		const float MinBoringTime = 3.0f;
		const float MaxBoringTime = 10.0f;

		Bazooka Current;
		Animation Animation;
		UpdateTimer BoringTimer;
		UpdateTimer OnCompleteTimer;
		IResourceManager ResourceManager;
		
		Bazooka[] RunArray = new Bazooka[]
		{
			Bazooka.Run01, Bazooka.Run02, Bazooka.Run03
		};

		Bazooka[] DeathArray = new Bazooka[]
		{
			Bazooka.DeathBack, Bazooka.DeathForward
		};

		Bazooka[] BoringArray = new Bazooka[]
		{
			Bazooka.BoringLook, Bazooka.BoringLookUp, Bazooka.BoringTurnLeft, 
			Bazooka.BoringTurnRight, Bazooka.BoringWeapon
		};

		void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
			Animation = GetComponent<Animation>();
			BoringTimer = new UpdateTimer(gameObject);
			OnCompleteTimer = new UpdateTimer(gameObject);
			var boringTime = Random.Range(MinBoringTime, MaxBoringTime);
			// The first boring check is scheduled here, but it does nothing unless Idle has set
			// Current by then.
			BoringTimer.SetOnce(boringTime, OnBoring);
			
			Type animationType = typeof(Bazooka);
			foreach (Bazooka animationEnum in Enum.GetValues(animationType))
			{
				var animationClip = ResourceManager.LoadAnimationClip(animationEnum);
				// Each clip is registered under its own name, so every Bazooka value needs a
				// loadable clip.
				Animation.AddClip(animationClip, animationClip.name);
			}
			
			UnitComponents.Set(this);
		}

		public void OnCompleteOnce(System.Action callback)
		{
			// The wait is the full clip length from the moment of this call, not from when the
			// clip started.
			var name = Current.GetName();
			var animationClip = Animation.GetClip(name);
			OnCompleteTimer.SetOnce(animationClip.length, callback);
		}
		
		public void Run()
		{
			// Each Run call picks one of the three run clips at random.
			var key = Random.Range(0, RunArray.Length);
			var run = RunArray[key];
			CrossFade(run);
		}

		public void Shot()
		{
			Current = Bazooka.Attack;
			var name = Current.GetName();
			// A fade time of 0 switches to the attack clip immediately instead of blending in.
			Animation.CrossFade(name, 0);
		}

		public void StartAttack()
		{
			Current = Bazooka.AttackStart;
			CrossFade(Current);
		}

		public void StopAttack()
		{
			CrossFade(Bazooka.AttackFinish);
		}
	
		public void Idle()
		{
			// Setting Current to Idle is what lets the pending boring check play.
			CrossFade(Bazooka.Idle);
			var boringTime = Random.Range(MinBoringTime, MaxBoringTime);
			BoringTimer.SetOnce(boringTime, OnBoring);
		}
		
		public void Die()
		{
			// One of the two death clips is chosen at random.
			var key = Random.Range(0, DeathArray.Length);
			var death = DeathArray[key];
			CrossFade(death);
		}

		public void SwitchTargetType(LocationArea type)
		{
		}

		public void SwitchMode(UnitModes mode)
		{
		}

		void CrossFade(Bazooka type)
		{
			Current = type;
			var name = type.GetName();
			Animation.CrossFade(name);
		}

		void OnStopAttackComplete()
		{
			if (Current == Bazooka.AttackFinish)
			{
				Idle();
			}
		}

		void OnBoring()
		{
			// If the unit has left idle, the check ends without rescheduling, so boring clips
			// resume only after the next Idle call.
			if (Current != Bazooka.Idle)
			{
				return;
			}
			
			var key = Random.Range(0, BoringArray.Length);
			var boring = BoringArray[key];
			var name = boring.GetName();
			var clip = Animation.GetClip(name);
			
			var idle = Bazooka.Idle.GetName();
			// The boring clip fades in over 0.3 seconds. Idle is queued to start after it
			// completes, with a fade length equal to the boring clip's length, and Current stays
			// Idle throughout.
			Animation.CrossFadeQueued(name, 0.3f, QueueMode.PlayNow);
			Animation.CrossFadeQueued(idle, clip.length, QueueMode.CompleteOthers);
			
			// Example: a draw of 5 seconds means the next boring check comes 5 seconds from now,
			// while the unit is still idle.
			var boringTime = Random.Range(MinBoringTime, MaxBoringTime);
			BoringTimer.SetOnce(boringTime, OnBoring);
		}

		public void LegsRun()
		{			
		}

		public void LegsIdle()
		{			
		}
	}
}
