/*
 * Declares two interfaces, both marked Obsolete: one shoots from an owner at a target and takes
 * shot and hit callbacks, the other moves towards a unit at a speed.
 */
using System;
using UnityEngine;

namespace Mars
{
    [Obsolete]
    public interface IProjectile
    {
        void Shot(IUnit owner, IUnit target, Transform startTransfrom);

        void SubscribeOnShot(Action callback);

        void SubscribeOnHit(Action callback);
    }

    [Obsolete]
    public interface IProjectileMover
    {
        void MoveTo(Vector3 from, IUnit target, float speed);

        void Stop();
    }
}
