/*
 * Clickable test object: each click activates its assigned effect object, registers a completion
 * callback on it and plays the effect, then reports the click as handled.
 */
using Mars.Effects;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class DebugParticleSystem : MonoBehaviour, IClickable
    {
        public GameObject EffectGameObject;

        public Transform Transform
        {
            get
            {
                return transform;
            }
        }


        /// <summary>
        /// The cast to ICompleteCallback means the effect component must implement that interface
        /// as well as IEffect.
        /// </summary>
        public bool OnClick()
        {
            EffectGameObject.SetActive(true);
            IEffect effect = EffectGameObject.GetComponentAs<IEffect>();
            (effect as ICompleteCallback).OnComplete(() => EffectGameObject.SetActive(true));
            effect.Play();

            return true;
        }

        public IPromise WaitForClick()
        {
            return null;
        }
    }
}
