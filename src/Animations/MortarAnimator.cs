using Evtebex.Utils;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mars.Animations
{
	/// <summary>
	/// Animates the mortar crew as BazookaAnimator does the bazooka, and shows the mortar by mode:
	/// mobile, the crew carries it (MortarPlaceholderCollected); stationary, it stands set up on the
	/// ground (MortarObject and MortarPlaceholderDropped). The mortar parts register themselves in
	/// their Awake.
	/// </summary>
	public class MortarAnimator : MonoBehaviour, IAnimator
	{
		const float MinBoringTime = 3.0f;
		const float MaxBoringTime = 10.0f;

		Mortar Current;
		Animation Animation;
		UpdateTimer BoringTimer;
		UpdateTimer OnCompleteTimer;
		IResourceManager ResourceManager;

		MortarObject MortarObject;
		MortarPlaceholderCollected PlaceholderCollected;
		MortarPlaceholderDropped PlaceholderDropped;

		Mortar[] RunArray = new Mortar[]
		{
			Mortar.Run01, Mortar.Run02, Mortar.Run03
		};

		Mortar[] DeathArray = new Mortar[]
		{
			Mortar.DeathAside, Mortar.DeathBack, Mortar.DeathForward
		};

		Mortar[] BoringArray = new Mortar[]
		{
			Mortar.BoringLookAside, Mortar.BoringLookUp, Mortar.BoringTurnLeft,
			Mortar.BoringTurnRight, Mortar.BoringWeapon
		};

		void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
			Animation = GetComponent<Animation>();
			BoringTimer = new UpdateTimer(gameObject);
			OnCompleteTimer = new UpdateTimer(gameObject);
			var boringTime = Random.Range(MinBoringTime, MaxBoringTime);
			BoringTimer.SetOnce(boringTime, OnBoring);

			// Every Mortar value needs a loadable clip, stored under the clip's own name.
			foreach (Mortar animationEnum in Enum.GetValues(typeof(Mortar)))
			{
				var animationClip = ResourceManager.LoadAnimationClip(animationEnum);
				Animation.AddClip(animationClip, animationClip.name);
			}

			UnitComponents.Set(this);
		}

		/// <summary>
		/// A unit taken from the pool starts mobile again.
		/// </summary>
		void OnEnable()
		{
			ShowMode(UnitModes.Mobile);
		}

		public void SetMortarObject(MortarObject mortarObject)
		{
			MortarObject = mortarObject;
		}

		public void SetMortarPlaceholderCollected(MortarPlaceholderCollected placeholder)
		{
			PlaceholderCollected = placeholder;
		}

		public void SetMortarPlaceholderDropped(MortarPlaceholderDropped placeholder)
		{
			PlaceholderDropped = placeholder;
		}

		public void OnCompleteOnce(System.Action callback)
		{
			var name = Current.GetName();
			var animationClip = Animation.GetClip(name);
			// Waits the full length of the current clip, counted from this call.
			OnCompleteTimer.SetOnce(animationClip.length, callback);
		}

		/// <summary>
		/// Setting up plays AttackStart and packing up AttackFinish; the caller waits for either
		/// with OnCompleteOnce.
		/// </summary>
		public void SwitchMode(UnitModes mode)
		{
			ShowMode(mode);
			CrossFade(mode == UnitModes.Stationary ? Mortar.AttackStart : Mortar.AttackFinish);
		}

		public void Run()
		{
			var key = Random.Range(0, RunArray.Length);
			CrossFade(RunArray[key]);
		}

		public void Shot()
		{
			Current = Mortar.Attack;
			Animation.CrossFade(Current.GetName(), 0);
		}

		public void StartAttack()
		{
			CrossFade(Mortar.AttackStartComplete);
		}

		/// <summary>
		/// Packing up: the crew carries the mortar again.
		/// </summary>
		public void StopAttack()
		{
			ShowMode(UnitModes.Mobile);
			CrossFade(Mortar.AttackFinishComplete);
		}

		public void Idle()
		{
			CrossFade(Mortar.Idle);
			var boringTime = Random.Range(MinBoringTime, MaxBoringTime);
			BoringTimer.SetOnce(boringTime, OnBoring);
		}

		public void Die()
		{
			var key = Random.Range(0, DeathArray.Length);
			CrossFade(DeathArray[key]);
		}

		public void SwitchTargetType(LocationArea type)
		{
		}

		public void LegsRun()
		{
		}

		public void LegsIdle()
		{
		}

		void ShowMode(UnitModes mode)
		{
			var stationary = mode == UnitModes.Stationary;
			if (MortarObject != null)
			{
				MortarObject.gameObject.SetActive(stationary);
			}
			if (PlaceholderDropped != null)
			{
				PlaceholderDropped.gameObject.SetActive(stationary);
			}
			if (PlaceholderCollected != null)
			{
				PlaceholderCollected.gameObject.SetActive(!stationary);
			}
		}

		void CrossFade(Mortar type)
		{
			Current = type;
			Animation.CrossFade(type.GetName());
		}

		void OnBoring()
		{
			// Fidgets start only from Idle.
			if (Current != Mortar.Idle)
			{
				return;
			}

			var key = Random.Range(0, BoringArray.Length);
			var name = BoringArray[key].GetName();
			var clip = Animation.GetClip(name);

			Animation.CrossFadeQueued(name, 0.3f, QueueMode.PlayNow);
			Animation.CrossFadeQueued(Mortar.Idle.GetName(), clip.length, QueueMode.CompleteOthers);

			var boringTime = Random.Range(MinBoringTime, MaxBoringTime);
			BoringTimer.SetOnce(boringTime, OnBoring);
		}
	}
}
