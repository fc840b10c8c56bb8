using Evtebex.Async;
using UnityEngine;

namespace Mars.Mission
{
    /// <summary>
    /// A barrier of the scene that blocks a passage until the mission lowers it.
    /// </summary>
    public class Barrier : MonoBehaviour
    {
        /// <summary>
        /// The barrier disappears at once; the promise is already resolved.
        /// </summary>
        public IPromise Hide()
        {
            gameObject.SetActive(false);
            return new Deferred().Resolve();
        }
    }
}
