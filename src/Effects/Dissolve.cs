/*
 * Animates a material's _CutOff float from 1 down to 0 with a tween that starts after Delay
 * seconds and lasts Duration seconds; the explosion effects use it to burn away and fade out
 * fragment materials.
 */
namespace Mars.Effects
{
    using DaikonForge.Tween;
    using UnityEngine;

    public class Dissolve : IEffect
    {
        private float Delay;
        private float Duration;
        private Material Material;

        public Dissolve(Material material, float delay, float duration)
        {
            this.Material = material;
            this.Delay = delay;
            this.Duration = duration;
        }

        public void Play()
        {
            // Each call obtains a new auto-cleaned tween, so calling Play twice runs two
            // overlapping tweens on the same material.
            Tween<float>.Obtain()
                .SetAutoCleanup(true)
                .SetDelay(this.Delay)
                .SetStartValue(1f)
                .SetEndValue(0f)
                .SetDuration(this.Duration)
                .OnExecute((current) => { this.Material.SetFloat("_CutOff", current); })
                .Play();
        }

        public void Reset()
        {
        }

        public void Stop()
        {
        }
    }
}
