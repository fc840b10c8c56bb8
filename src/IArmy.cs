/*
 * Declares army control: moving selected units or a given list plainly or aggressively, focus
 * fire, selection by unit, type, screen or rectangle, pointers, markers and command toggling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
    public interface IArmy
    {
        IList<IUnit> SelectedUnits { get; }

        void MoveSelectedTo(Vector3 point);
        void AggressiveMoveSelectedTo(Vector3 point);

		void MoveUnitsTo(IList<IUnit> units, Vector3 point);
		void AggressiveMoveUnitsTo(IList<IUnit> units, Vector3 point);

		void FocusFire(IUnit target);

        void DeselectAll();
        void AddToSelection(IUnit unit);
		
        void SelectSingle(IUnit unit);
        void SelectSingleAdditive(IUnit unit);

        void SelectUnitsAtScreenOfType(Units unitType);
		void SelectAllUnitsAtScreen();

		/// <summary>
		/// Takes the rectangle as two opposite Vector2 corners and returns a bool, unlike the void
		/// screen-wide selectors.
		/// </summary>
		bool SelectUnitsInRect(Vector2 point1, Vector2 point2);
		bool SelectUnitsInRectAdditive(Vector2 point1, Vector2 point2);

        void ShowAttackPointer(Vector3 point);
        void HighlightTargets();

        void MarkUnitsInRect(Vector2 point1, Vector2 point2);

        void EnableCommands();
        void DisableCommands();

		void SetAllImmortal();
	}
}
