/*
 * When it wakes, registers itself as the dropped placeholder with the MortarAnimator on its own
 * object or a parent.
 */
using UnityEngine;
using Mars.Animations;
using Evtebex.Collections;

namespace Mars
{
    public class MortarPlaceholderDropped: MonoBehaviour
    {
        private void Awake()
        {
            var animator = this.GetComponentInParent<MortarAnimator>();
            animator.SetMortarPlaceholderDropped(this);
        }
    }
}
