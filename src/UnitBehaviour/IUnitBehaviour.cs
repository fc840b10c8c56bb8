/*
 * Unit contracts: IBehaviourComponents receives each part by setter, and IUnitBehaviour exposes
 * most of them as properties beside commands such as Move, Attack and TakeHit.
 */
using Mars.Animations;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public interface IBehaviourComponents
    {
        void SetMover( IMover mover );
        void SetWatcher( IWatcher watcher );
        /// <summary>
        /// SetRadar takes an IScanner, which IUnitBehaviour exposes as Scanner rather than Radar.
        /// </summary>
        void SetRadar( IScanner radar );
        void SetHealth( IHealth health );
        void SetMarker( IMarker marker );
        void SetAttacker( IWeapon attacker );
        void SetAnimator( IAnimator animator );
        void SetSound( IUnitSound sound );
        /// <summary>
        /// SetAimPoint has no matching property; aim points are read back through
        /// GetDefaultAimPoint and GetClosestAimPoint.
        /// </summary>
        void SetAimPoint( IAimPoint aimPoint );
        void SetAppearance( IAppearance appearance );
    }

    public interface IUnitBehaviour
    {
        IMover Mover { get; set; }
        IWatcher Watcher { get; set; }
        IScanner Scanner { get; set; }
        IHealth Health { get; set; }
        IMarker Marker { get; set; }
        IWeapon Attacker { get; set; }
        IAnimator Animator { get; set; }
        IUnitSound Sound { get; set; }
        IAppearance Appearance { get; set; }

        IAimPoint GetDefaultAimPoint();
        IAimPoint GetClosestAimPoint( Vector3 position );

        bool IsDead();
        bool IsDying();
        void Die();
        void TakeHit( float damage );
        void TakeHit(HitInfo info);
        void Follow( IUnit target );
        void Move( Vector3 position );
        /// <summary>
        /// Unlike Move, AggressiveMove also accepts a whole IRoute besides a single position.
        /// </summary>
        void AggressiveMove( IRoute route );
        void AggressiveMove( Vector3 position );
        void Attack( IUnit target );
        void ToggleMode();
    }
}
