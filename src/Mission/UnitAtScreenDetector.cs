/*
 * Resolves a promise once a target unit's ground position comes within a given distance of the
 * game camera's position. WaitForUnitAtScreen stores the unit and distance and arms a deferred,
 * and Update checks it each frame, then clears it so each arming fires once.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars.Mission
{
    public class UnitAtScreenDetector : MonoBehaviour
    {
        private IUnit Target;
        private float Distance;
        private GameCamera GameCamera;
        private Evtebex.Async.Deferred DeferredUnitFound;

        private void Awake()
        {
            GameCamera = CompositionRoot.GetGameCamera();
        }

        private void Update()
        {
            if (DeferredUnitFound != null)
            {
                if (Vector3.Distance(Target.GroundPosition, GameCamera.transform.position) < Distance)
                {
                    DeferredUnitFound.Resolve();
                    DeferredUnitFound = null;
                }
            }
        }

        /// <summary>
        /// A second call before resolution replaces the pending deferred, so the earlier promise is
        /// never resolved here.
        /// </summary>
        public IPromise WaitForUnitAtScreen(IUnit unit, float distance)
        {
            Distance = distance;
            Target = unit;
            DeferredUnitFound = new Evtebex.Async.Deferred();

            return DeferredUnitFound.Promise();
        }
    }
}
