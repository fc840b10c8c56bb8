/*
 * Muzzle flash that stays hidden at zero scale instead of being deactivated. On each Play it grows
 * to full size over 0.2 seconds and then snaps back to zero, so a replay needs no reactivation.
 */
using DaikonForge.Tween;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Effects
{
    public class BluePlasmaMuzzle : MonoBehaviour, IEffect
    {
        private const float Duration = 0.2f;

        public BluePlasmaMuzzle()
        {
        }

        private void Awake()
        {
            // Joins an IEffectCollection on this object or a parent, which plays it along with
            // its own effect.
            IEffectCollection collection = gameObject.GetComponentAs<IEffectCollection>();
            if(collection != null)
                collection.Add(this);

            transform.localScale = Vector3.zero;
        }

        public void Play()
        {
            // Auto-cleanup releases the tween when it is done, and Disable resets the scale on
            // completion, so each flash ends hidden.
            transform.TweenScale().SetAutoCleanup(true).SetStartValue(Vector3.zero).SetEndValue(Vector3.one).SetDuration(Duration)
                .OnCompleted(Disable).Play();
        }

        private void Disable(TweenBase tween)
        {
            transform.localScale = Vector3.zero;
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
