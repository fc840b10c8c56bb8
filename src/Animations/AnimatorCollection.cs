/*
 * Sends each animator call to every agent added through AddAnimator, and in Awake registers itself
 * as the unit's animator. OnCompleteOnce gives every agent a shared counter callback and fires the
 * caller's callback only after all agents have reported.
 */
using System;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;
using System.Collections.Generic;

namespace Mars.Animations
{
	public class AnimatorCollection : MonoBehaviour, IAnimator , IAnimatorCollection
	{
		private List<IAnimator> AnimatorAgents = new List<IAnimator>();
		
		private Action OnCompleteOnceCallback;
		private int OnCompleteOnceCounter;
		
		public void Run()
		{
			AnimatorAgents.ForEach(agent => agent.Run());
		}

		public void Shot()
		{
			AnimatorAgents.ForEach(agent => agent.Shot());
		}

		public void StartAttack()
		{
			AnimatorAgents.ForEach(agent => agent.StartAttack());
		}

		public void StopAttack()
		{
			AnimatorAgents.ForEach(agent => agent.StopAttack());
		}

		public void Idle()
		{
			AnimatorAgents.ForEach(agent => agent.Idle());
		}
	
		public void Die()
		{
			AnimatorAgents.ForEach(agent => agent.Die());
		}

		public void OnCompleteOnce(Action callback)
		{
			// Resetting the counter starts a new round of completion reports for this callback.
			OnCompleteOnceCounter = 0;
			OnCompleteOnceCallback = callback;
			// Agents that report at once during this loop, such as the turret animators, count
			// toward the total right away.
			AnimatorAgents.ForEach(agent => agent.OnCompleteOnce(OnCompleteOnceAgent));
		}

		public void SwitchTargetType(LocationArea type)
		{
			AnimatorAgents.ForEach(agent => agent.SwitchTargetType(type));
		}

		public void SwitchMode(UnitModes mode)
		{
			AnimatorAgents.ForEach(agent => agent.SwitchMode(mode));
		}

		public void AddAnimator(IAnimator animator)
		{
			AnimatorAgents.Add(animator);
		}

		void Awake()
		{
			var unitComponents = gameObject.GetComponentAs<IBehaviourComponents>();
			unitComponents.SetAnimator(this);
		}

		/// <summary>
		/// Example with three agents: the caller's callback fires on the third report, and a fourth
		/// report would not fire it again. With no agents it never fires.
		/// </summary>
		void OnCompleteOnceAgent()
		{
			OnCompleteOnceCounter++;
			if (OnCompleteOnceCounter == AnimatorAgents.Count)
			{
				OnCompleteOnceCallback.Invoke();
			}
		}

		public void LegsRun()
		{
		}

		public void LegsIdle()
		{
		}
	}
}
