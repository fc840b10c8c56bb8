/*
 * Extends IAnimator with separate events for completed left and right steps.
 */
using System;

namespace Mars.Animations
{
    public interface IStepsAnimator: IAnimator
    {
        event Action LeftStepCompleted;

        event Action RightStepCompleted;
    }
}
