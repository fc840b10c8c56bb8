/*
 * Checks every frame whether the unit given to WaitForDead is dead. Once it is, the promise is
 * resolved and this detector's own game object is destroyed, which ends the checks.
 */
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Mission
{
    public class UnitIsDeadDetector : MonoBehaviour
    {
        IUnit Unit;

        Deferred IsDead = new Deferred();

        void Update()
        {
            if (Unit.IsDead())
            {
                IsDead.Resolve();
                Destroy(gameObject);
            }
        }

        public IPromise WaitForDead(IUnit unit)
        {
            Unit = unit;

            return IsDead.Promise();
        }
    }
}
