using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Utils;
using Mars.ContextMenu;
using Mars.Mission;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// The player's army: the selection of the human units and the orders given to it. Selection
	/// is the Selected marker on each unit; a single selected unit has its info shown. While
	/// commands are disabled, the player's orders on the selection are ignored, except an order a
	/// mission waits for through IPlayerCommands.
	/// </summary>
	public class HumanArmy : IArmy, IPlayerCommands
	{
		/// <summary>
		/// Reused for every read of SelectedUnits, as in AlienArmy.
		/// </summary>
		IList<IUnit> FSelected = new Evtebex.Collections.ZeroList<IUnit>();

		IUnitRepository UnitRepository;
		IUnitInfoViewPC UnitInfoView;
		IResourceManager ResourceManager;
		bool CommandsEnabled = true;

		IPointMarker MoveMarker;
		Deferred MoveDone;
		IPointMarker AggressiveMoveMarker;
		Deferred AggressiveMoveDone;
		IUnit FocusFireTarget;
		Deferred FocusFireDone;

		public HumanArmy(IUnitRepository unitRepository, IUnitInfoViewPC unitInfoView, IResourceManager resourceManager)
		{
			UnitRepository = unitRepository;
			UnitInfoView = unitInfoView;
			ResourceManager = resourceManager;
		}

		public IList<IUnit> SelectedUnits
		{
			get
			{
				FSelected.Clear();
				var humans = UnitRepository.AllHumans;

				foreach (var unit in humans)
				{
					if (unit.IsMarkedAsSelected)
					{
						FSelected.Add(unit);
					}
				}

				return FSelected;
			}
		}

		#region Commands

		public void MoveSelectedTo(Vector3 point)
		{
			var awaited = IsAwaited(MoveMarker, point);
			var selected = SelectedUnits;
			if ((!CommandsEnabled && !awaited) || selected.Count == 0)
			{
				return;
			}

			MoveUnitsTo(selected, point);
			ShowPointer(Markers.MovePointer, point);

			if (awaited)
			{
				MoveMarker = null;
				MoveDone.Resolve();
			}
		}

		public void AggressiveMoveSelectedTo(Vector3 point)
		{
			var awaited = IsAwaited(AggressiveMoveMarker, point);
			var selected = SelectedUnits;
			if ((!CommandsEnabled && !awaited) || selected.Count == 0)
			{
				return;
			}

			AggressiveMoveUnitsTo(selected, point);
			ShowAttackPointer(point);

			if (awaited)
			{
				AggressiveMoveMarker = null;
				AggressiveMoveDone.Resolve();
			}
		}

		/// <summary>
		/// Orders given by the game itself (groups of a mission); these are never disabled.
		/// </summary>
		public void MoveUnitsTo(IList<IUnit> units, Vector3 point)
		{
			for (int i = 0; i < units.Count; i++)
			{
				units[i].Move(point);
			}
		}

		public void AggressiveMoveUnitsTo(IList<IUnit> units, Vector3 point)
		{
			for (int i = 0; i < units.Count; i++)
			{
				units[i].AggressiveMove(point);
			}
		}

		public void FocusFire(IUnit target)
		{
			var awaited = FocusFireTarget != null && FocusFireTarget == target;
			var selected = SelectedUnits;
			if ((!CommandsEnabled && !awaited) || selected.Count == 0)
			{
				return;
			}

			for (int i = 0; i < selected.Count; i++)
			{
				selected[i].Attack(target);
			}
			target.ShowMarker(EUnitMarkers.PrimaryTarget);

			if (awaited)
			{
				FocusFireTarget = null;
				FocusFireDone.Resolve();
			}
		}

		public void ShowAttackPointer(Vector3 point)
		{
			ShowPointer(Markers.AttackPointer, point);
		}

		/// <summary>
		/// Marks every living enemy on the screen as a possible target for a moment.
		/// </summary>
		public void HighlightTargets()
		{
			foreach (var enemy in UnitRepository.AllEnemies)
			{
				if (!enemy.IsNullOrNotAlive() && IsOnScreen(enemy))
				{
					enemy.ShowMarker(EUnitMarkers.Target);
				}
			}
		}

		public void EnableCommands()
		{
			CommandsEnabled = true;
		}

		public void DisableCommands()
		{
			CommandsEnabled = false;
		}

		public void SetAllImmortal()
		{
			foreach (var unit in UnitRepository.AllHumans)
			{
				unit.Immortal = true;
			}
		}

		#endregion

		#region Selection

		public void DeselectAll()
		{
			foreach (var unit in UnitRepository.AllHumans)
			{
				unit.HideMarker(EUnitMarkers.Selected);
			}
			UnitInfoView.Hide();
		}

		public void AddToSelection(IUnit unit)
		{
			if (IsSelectable(unit))
			{
				unit.ShowMarker(EUnitMarkers.Selected);
			}
			ShowInfo();
		}

		public void SelectSingle(IUnit unit)
		{
			DeselectAll();
			AddToSelection(unit);
		}

		/// <summary>
		/// Adds the unit to the selection, or takes it out when it is already selected.
		/// </summary>
		public void SelectSingleAdditive(IUnit unit)
		{
			if (unit.IsMarkedAsSelected)
			{
				unit.HideMarker(EUnitMarkers.Selected);
				ShowInfo();
				return;
			}
			AddToSelection(unit);
		}

		public void SelectUnitsAtScreenOfType(Units unitType)
		{
			DeselectAll();
			foreach (var unit in UnitRepository.AllHumans)
			{
				if (unit.UnitType == unitType && IsOnScreen(unit))
				{
					AddToSelection(unit);
				}
			}
		}

		public void SelectAllUnitsAtScreen()
		{
			DeselectAll();
			foreach (var unit in UnitRepository.AllHumans)
			{
				if (IsOnScreen(unit))
				{
					AddToSelection(unit);
				}
			}
		}

		/// <summary>
		/// The corners are viewport points. When the rect holds no unit the selection stays as it
		/// was and false is returned.
		/// </summary>
		public bool SelectUnitsInRect(Vector2 point1, Vector2 point2)
		{
			var units = FindInRect(point1, point2);
			HideSelecting();
			if (units.Count == 0)
			{
				return false;
			}

			DeselectAll();
			foreach (var unit in units)
			{
				AddToSelection(unit);
			}
			return true;
		}

		public bool SelectUnitsInRectAdditive(Vector2 point1, Vector2 point2)
		{
			var units = FindInRect(point1, point2);
			HideSelecting();
			foreach (var unit in units)
			{
				AddToSelection(unit);
			}
			return units.Count > 0;
		}

		/// <summary>
		/// Shows the Selecting marker on the units inside the rect being dragged and hides it on
		/// the others.
		/// </summary>
		public void MarkUnitsInRect(Vector2 point1, Vector2 point2)
		{
			var units = FindInRect(point1, point2);
			foreach (var unit in UnitRepository.AllHumans)
			{
				if (units.Contains(unit))
				{
					unit.ShowMarker(EUnitMarkers.Selecting);
				}
				else
				{
					unit.HideMarker(EUnitMarkers.Selecting);
				}
			}
		}

		#endregion

		#region IPlayerCommands

		/// <summary>
		/// Resolves when the player moves the selection to a point within the marker's radius.
		/// </summary>
		public IPromise WaitMove(IPointMarker marker)
		{
			MoveMarker = marker;
			MoveDone = new Deferred();
			return MoveDone;
		}

		public IPromise WaitAggressiveMove(IPointMarker marker)
		{
			AggressiveMoveMarker = marker;
			AggressiveMoveDone = new Deferred();
			return AggressiveMoveDone;
		}

		public IPromise WaitFocusFire(IUnit target)
		{
			FocusFireTarget = target;
			FocusFireDone = new Deferred();
			return FocusFireDone;
		}

		#endregion

		private static bool IsAwaited(IPointMarker marker, Vector3 point)
		{
			return marker != null && Measure.IsReachable(point, marker.Position, marker.DetectRadius * marker.DetectRadius);
		}

		/// <summary>
		/// The drag that marked the units has ended.
		/// </summary>
		private void HideSelecting()
		{
			foreach (var unit in UnitRepository.AllHumans)
			{
				unit.HideMarker(EUnitMarkers.Selecting);
			}
		}

		private static bool IsSelectable(IUnit unit)
		{
			return unit.Fraction == Fractions.Player && unit.IsSelectable && !unit.IsNullOrNotAlive();
		}

		/// <summary>
		/// The info panel shows the selected unit when it is the only one, and hides otherwise.
		/// </summary>
		private void ShowInfo()
		{
			var selected = SelectedUnits;
			if (selected.Count == 1)
			{
				UnitInfoView.Show(selected[0]);
			}
			else
			{
				UnitInfoView.Hide();
			}
		}

		private void ShowPointer(Markers pointer, Vector3 point)
		{
			var marker = ResourceManager.GetFromPool(pointer);
			marker.transform.position = point;
		}

		/// <summary>
		/// Selectable units whose position lies inside the viewport rect of the two corners.
		/// </summary>
		private List<IUnit> FindInRect(Vector2 point1, Vector2 point2)
		{
			var found = new List<IUnit>();
			var min = Vector2.Min(point1, point2);
			var max = Vector2.Max(point1, point2);
			var camera = CompositionRoot.GetGameCamera().MainCamera;

			foreach (var unit in UnitRepository.AllHumans)
			{
				var position = camera.WorldToViewportPoint(unit.Transform.position);
				if (IsSelectable(unit) && position.z > 0
					&& position.x >= min.x && position.x <= max.x && position.y >= min.y && position.y <= max.y)
				{
					found.Add(unit);
				}
			}
			return found;
		}

		private static bool IsOnScreen(IUnit unit)
		{
			var camera = CompositionRoot.GetGameCamera().MainCamera;
			var position = camera.WorldToViewportPoint(unit.Transform.position);
			return position.z > 0 && position.x >= 0 && position.x <= 1 && position.y >= 0 && position.y <= 1;
		}
	}
}
