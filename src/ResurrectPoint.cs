/*
 * On Start, spawns the hero resurrect marker under EffectPivot at zero offset and gives it a five
 * second lifetime.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class ResurrectPoint : MonoBehaviour
    {
        public Transform EffectPivot;
        public const float Duration = 5f;

        IResourceManager ResourceManager;

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
        }

        void Start()
        {
            PlayAnimation();
        }

        public void PlayAnimation()
        {
            var effect = ResourceManager.CreatePrefabInstance<Markers, ResurrectEffect>(Markers.ResurrectHero);
            effect.transform.parent = EffectPivot;
            effect.transform.localPosition = Vector3.zero;
            // Set right after creation, before the effect's own Start reads it to arm its timer.
            effect.Duration = Duration;
        }
    }
}
