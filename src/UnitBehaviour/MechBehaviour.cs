/*
 * Adapts the human unit behaviour for a mech by routing the mech animator's left and right step
 * events to the matching step sounds. Both objects are still registered through the base
 * SetAnimator and SetSound.
 */
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class MechBehaviour : HumanUnitBehaviour
    {
        Animations.MechAnimator MechAnimator;
        MechSound MechSound;

        public void SetMechAnimator(Animations.MechAnimator animator)
        {
            MechAnimator = animator;
            MechAnimator.LeftStepCompleted += OnLeftStep;
            MechAnimator.RightStepCompleted += OnRightStep;
            SetAnimator(animator);
        }     
        
        public void SetMechSound(MechSound sound)
        {
            MechSound = sound;
            SetSound(sound);
        }

        void OnLeftStep()
        {
            MechSound.LeftStep();
        }

        void OnRightStep()
        {
            MechSound.RightStep();
        }
    }
}
