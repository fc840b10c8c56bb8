/*
 * When it wakes, registers itself with the MortarAnimator found on its own object or a parent; one
 * must exist there.
 */
using UnityEngine;
using Mars.Animations;
using Evtebex.Collections;

namespace Mars
{
    public class MortarObject: MonoBehaviour
    {
        private void Awake()
        {
            var animator = this.GetComponentInParent<MortarAnimator>();
            animator.SetMortarObject(this);
        }
    }
}
