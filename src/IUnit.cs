/*
 * Describes a unit on top of ITransformProvider: type, fraction, properties, ground position,
 * movement and weapon areas, aim points, health, immortality and selection flags, move, follow and
 * attack orders, markers, hits, death and mode toggling.
 */
using UnityEngine;

namespace Mars
{
	public interface IUnit: ITransformProvider
    {
        Units UnitType { get; }

        Fractions Fraction { get; set; }

		UnitProperties Properties { get; }

		Vector3 GroundPosition { get; }

        LocationArea WeaponArea { get; }

        LocationArea MovementArea { get; }

        Vector3 GetDefaultAimPoint();

        Vector3 GetClosestAimPoint(Vector3 position);

        float Health { get; }

        float DeferredDamage { get; set; }

        bool Immortal { get; set; }

        bool IsMarkedAsSelected { get; }

        bool IsSelectable { get; set; }

        void Follow(IUnit target);

        void Move(Vector3 position);

        void AggressiveMove(IRoute route);

        /// <summary>
        /// AggressiveMove takes either a single position or an IRoute of points.
        /// </summary>
        void AggressiveMove(Vector3 position);

		void ShowHealthBar();

        void ShowMarker(EUnitMarkers marker);

        void HideMarker(EUnitMarkers marker);

        void HideMarkers();

        void Die();

        /// <summary>
        /// IsDead and IsDying are separate queries, and both are methods, unlike Immortal or
        /// IsSelectable.
        /// </summary>
        bool IsDead();

        bool IsDying();

        void Attack(IUnit unit);

		void TakeHit(float damage);

        void TakeHit(HitInfo info);

        void ToggleMode();
    }
}
