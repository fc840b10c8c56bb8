/*
 * Declares a mover that moves to a point, follows a unit or stops, with push-start, push-stop and
 * stuck events; IMoverSystem adds and subscribes movers.
 */
using System;
using UnityEngine;

namespace Mars
{
    public interface IMover
    {
        event Action<Vector3> PushStarted;

        event Action PushStopped;

        event Action HasStuck;
        
        bool IsMoving { get; }

        void Move(Vector3 position);

        void Follow(IUnit target);

        void Stop();
    }

    public interface IMoverSystem
    {
        void AddMover(IMover mover);

        void Subscribe(IMover mover);
    }
}
