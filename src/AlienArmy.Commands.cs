using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// The player gives the aliens no orders: selecting an alien only shows its info, one unit at
	/// a time, and every command is ignored.
	/// </summary>
	public partial class AlienArmy
	{
		public void MoveSelectedTo(Vector3 point)
		{
		}

		public void AggressiveMoveSelectedTo(Vector3 point)
		{
		}

		public void MoveUnitsTo(IList<IUnit> units, Vector3 point)
		{
		}

		public void AggressiveMoveUnitsTo(IList<IUnit> units, Vector3 point)
		{
		}

		public void FocusFire(IUnit target)
		{
		}

		public void AddToSelection(IUnit unit)
		{
			SelectSingle(unit);
		}

		public void SelectSingleAdditive(IUnit unit)
		{
			SelectSingle(unit);
		}

		public void SelectUnitsAtScreenOfType(Units unitType)
		{
		}

		public void SelectAllUnitsAtScreen()
		{
		}

		public bool SelectUnitsInRect(Vector2 point1, Vector2 point2)
		{
			return false;
		}

		public bool SelectUnitsInRectAdditive(Vector2 point1, Vector2 point2)
		{
			return false;
		}

		public void ShowAttackPointer(Vector3 point)
		{
		}

		public void HighlightTargets()
		{
		}

		public void MarkUnitsInRect(Vector2 point1, Vector2 point2)
		{
		}

		public void EnableCommands()
		{
		}

		public void DisableCommands()
		{
		}

		public void SetAllImmortal()
		{
			foreach (var unit in UnitRepository.AllEnemies)
			{
				unit.Immortal = true;
			}
		}
	}
}
