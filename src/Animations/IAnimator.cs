/*
 * Declares the commands a unit animator answers: body and separate leg states, attack start, shot
 * and stop, mode and target-area switches, and a completion callback.
 */
using System;

namespace Mars.Animations
{
    public interface IAnimator
    {
        void Idle();

        void Run();

        void Die();

        void Shot();

        void StartAttack();

        void StopAttack();

        void LegsRun();

        void LegsIdle();

        void SwitchMode(UnitModes mode);

		void SwitchTargetType(LocationArea type);

        void OnCompleteOnce(Action callback);
    }
}
