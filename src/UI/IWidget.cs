/*
 * Generic widget whose Show and Hide return promises, with parenting under a transform.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IWidget
    {
        IPromise Show();
        IPromise Hide();
        void SetParent(Transform parent);
    }
}
