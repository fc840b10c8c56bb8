/*
 * Exposes read-only target data: a unit or group, target and destination positions, and an attack
 * distance.
 */
using UnityEngine;

namespace Mars
{
    public interface ITargetInfo
    {
        IUnitGroup GroupTarget { get; }

        IUnit Target { get; }

        Vector3 DestinationPosition { get; }

        Vector3 Position { get; }

        float AttackDistance { get; }
    }
}
