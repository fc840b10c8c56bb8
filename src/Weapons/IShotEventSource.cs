/*
 * Weapon contracts: a targetable IWeapon with a HasFired event, emitter and barrel collections,
 * and obsolete shot-event interfaces that IWeaponSystem still accepts.
 */
using System;

namespace Mars.Weapons
{
    public interface IWeapon
    {
        IUnit Target { get; set; }

        event Action HasFired;

        void StartAttack();

        void StopAttack();
    }

    public interface IProjectileEmitter
    {
        void Fire( IUnit Target );
    }

    public interface IBarrelCollection
    {
        void Add( UnityEngine.Transform barrel );
    }

    public interface IEmitterCollection
    {
        void Add( IProjectileEmitter emitter );
    }

    [Obsolete]
    public interface IShotEventSource
    {
        event Action HasFired;
    }

    [Obsolete]
    public interface IWeaponObsolete : IShotEventSource
    {
        event Action OnRecoil;

        void StartAttack();

        void StopAttack();
    }

    public interface IWeaponSystem
    {
        /// <summary>
        /// AddWeapon takes the obsolete interface, not IWeapon, so a weapon must implement
        /// IWeaponObsolete to be added here.
        /// </summary>
        void AddWeapon( IWeaponObsolete weapon );
    }
}
