/*
 * Groups units under ITransformProvider with a pivot; members are added or removed, orders and
 * settings apply to the group, and promises await a destination, a member dying or dead, the group
 * dead, or selection.
 */
using Mars.Mission;
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
    public interface IUnitGroup: ITransformProvider
    {
        Vector3 GroupPivot { get; }

        void Add(IUnit unit);

        void Remove(IUnit unit);

        void Die();

        void SetFraction(Fractions fraction);

		void SetSelectable(bool selectable);

        void SetImmortal(bool immortal);

        IUnit GetFirst();

        void Attack(IUnit target);

        void Follow(IUnit target);

        void Move(Vector3 position);

		void AggressiveMove(Vector3 position);

		void ShowMarker(EUnitMarkers marker);

        void HideMarker(EUnitMarkers marker);

        void HideMarkers();

		IPromise WaitForDestinationReached(IPointMarker pointMarker);

		/// <summary>
		/// Dying and died are awaited separately, for one member or the whole group.
		/// </summary>
		IPromise WaitForMemberDying();

        IPromise WaitForMemberDied();

        IPromise WaitForGroupDied();

        IPromise WaitForSelected();
	}
}
