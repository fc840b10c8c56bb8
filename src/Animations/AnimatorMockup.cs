/*
 * Implements every IAnimator method as empty, so calls on it have no effect and OnCompleteOnce
 * never invokes its callback.
 */
using System;

namespace Mars.Animations
{
	internal class AnimatorMockup : IAnimator
	{
		public void Idle()
		{
		}

		public void Run()
		{
		}

		public void Die()
		{
		}

		public void Shot()
		{
		}

		public void StartAttack()
		{
		}

		public void StopAttack()
		{
		}

		public void OnCompleteOnce(Action callback)
		{
		}

		public void SwitchTargetType(LocationArea type)
		{
		}

		public void SwitchMode(UnitModes mode)
		{
		}

		public void LegsRun()
		{
		}

		public void LegsIdle()
		{
		}
	}
}
