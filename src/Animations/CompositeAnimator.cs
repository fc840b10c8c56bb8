/*
 * A plain composite that forwards each IAnimator call in turn to every animator passed to Add,
 * including LegsRun and LegsIdle. It is built with new rather than attached to a game object.
 * OnCompleteOnce is not supported and throws InvalidOperationException, so nothing waiting for
 * completion can use this type.
 */
using Evtebex.Collections;
using System;
using System.Collections.Generic;

namespace Mars.Animations
{
	public class CompositeAnimator : IAnimator
	{
		IList<IAnimator> Animators = new ZeroList<IAnimator>();
		
		public CompositeAnimator()
		{
		}

		public void Add(IAnimator animator)
		{
			// Adding the same animator twice makes it receive every call twice.
			Animators.Add(animator);
		}

		public void Idle()
		{
			foreach (var animator in Animators)
			{
				animator.Idle();
			}
		}

		public void Run()
		{
			foreach (var animator in Animators)
			{
				animator.Run();
			}
		}

		public void Die()
		{
			foreach (var animator in Animators)
			{
				animator.Die();
			}
		}

		public void Shot()
		{
			foreach (var animator in Animators)
			{
				animator.Shot();
			}
		}

		public void StartAttack()
		{
			foreach (var animator in Animators)
			{
				animator.StartAttack();
			}
		}

		public void StopAttack()
		{
			foreach (var animator in Animators)
			{
				animator.StopAttack();
			}
		}

		public void LegsRun()
		{
			foreach (var animator in Animators)
			{
				animator.LegsRun();
			}
		}

		public void LegsIdle()
		{
			foreach (var animator in Animators)
			{
				animator.LegsIdle();
			}
		}

		public void SwitchMode(UnitModes mode)
		{
			foreach (var animator in Animators)
			{
				animator.SwitchMode(mode);
			}
		}

		public void SwitchTargetType(LocationArea type)
		{
			foreach (var animator in Animators)
			{
				animator.SwitchTargetType(type);
			}
		}

		public void OnCompleteOnce(Action callback)
		{
			// Every call throws, whatever callback is passed.
			throw new InvalidOperationException();
		}
	}
}
