/*
 * A unit behaviour component that accepts every call and does nothing with it. Queries return
 * fixed answers: no aim points, never dead, never dying. SetMarker is the only setter method that
 * stores its argument. The other Set methods discard theirs, so those properties change only
 * through their public setters.
 */
using Mars.Animations;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class PlaceholderBehaviour : MonoBehaviour, IBehaviourComponents, IUnitBehaviour
    {
        public IMover Mover { get; set; }
        public IWatcher Watcher { get; set; }
        public IScanner Scanner { get; set; }
        public IRouter Router { get; set; }
        public IHealth Health { get; set; }
        public IMarker Marker { get; set; }
        public IWeapon Attacker { get; set; }
        public IAnimator Animator { get; set; }
        public IUnitSound Sound { get; set; }
        public IAppearance Appearance { get; set; }

        /// <summary>
        /// The only Set method here with an effect; the rest ignore their argument.
        /// </summary>
        public void SetMarker(IMarker marker)
        {
            Marker = marker;
        }

        /// <summary>
        /// Both aim-point lookups return null, so callers must handle a missing aim point.
        /// </summary>
        public IAimPoint GetDefaultAimPoint()
        {
            return null;
        }

        public IAimPoint GetClosestAimPoint(Vector3 position)
        {
            return null;
        }

        /// <summary>
        /// Hits are ignored, and health never changes.
        /// </summary>
        public void TakeHit(float damage)
        {

        }

        public void TakeHit(HitInfo info)
        {

        }

        /// <summary>
        /// Always false, as is IsDying, so this unit is never treated as dead.
        /// </summary>
        public bool IsDead()
        {
            return false;
        }

        public void Move(Vector3 position)
        {
        }

        public void AggressiveMove(Vector3 position)
        {
        }

        public void Attack(IUnit target)
        {
        }

        public void ToggleMode()
        {

        }

        /// <summary>
        /// Unlike the real behaviours, no mover events are subscribed here.
        /// </summary>
        public void SetMover(IMover mover)
        {
        }

        public void SetWatcher(IWatcher watcher)
        {
        }

        public void SetRadar(IScanner radar)
        {
        }

        public void SetRouter(IRouter router)
        {

        }

        public void SetHealth(IHealth health)
        {
        }

        public void SetAttacker(IWeapon attacker)
        {
        }

        public void SetAnimator(IAnimator animator)
        {
        }

        public void SetSound(IUnitSound sound)
        {
        }

        public void SetAimPoint(IAimPoint aimPoint)
        {
        }

        public void SetAppearance(IAppearance appearance)
        {
        }

        public void AggressiveMove(IRoute route)
        {

        }

        public bool IsDying()
        {
            return false;
        }

        public void Die()
        {
        }

        public void Follow(IUnit target)
        {
        }
    }
}
