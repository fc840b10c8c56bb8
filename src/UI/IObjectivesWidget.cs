/*
 * Add and AddValue return a promise and hand back an id through an out parameter. ChangeValue and
 * Remove take that id.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IObjectivesWidget
    {
        IPromise Add(string messageKey, out int id);
        IPromise AddValue(string message, out int id);
        void ChangeValue(int id, string message);
        IPromise Remove(int objectiveID);
        IPromise RemoveAll();
        void SetParent(Transform parent);
    }
}
