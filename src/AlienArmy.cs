/*
 * Tracks which enemy units are selected by reading a selection marker on each unit rather than
 * keeping its own set. SelectedUnits rebuilds its list from the repository's enemies on every
 * read. DeselectAll and SelectSingle hide that marker on every enemy before changing the info
 * view, so only the unit passed to SelectSingle stays marked.
 */
using Mars.ContextMenu;
using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
	public partial class AlienArmy : IArmy
	{
		IList<IUnit> FSelected = new Evtebex.Collections.ZeroList<IUnit>();
		
		IUnitInfoViewPC UnitInfoView;
		IUnitRepository UnitRepository;

		public AlienArmy(IUnitRepository unitRepository, IUnitInfoViewPC unitInfoView)
		{
			UnitInfoView = unitInfoView;
			UnitRepository = unitRepository;
		}

		public IList<IUnit> SelectedUnits
		{
			get
			{
				// The same list instance is cleared and refilled on each read, so a result kept by
				// a caller changes on the next read.
				FSelected.Clear();
				var selected = UnitRepository.AllEnemies;
				
				foreach (var unit in selected)
				{
					if (unit.IsMarkedAsSelected)
					{
						FSelected.Add(unit);
					}
				}
				
				return FSelected;
			}
		}

		public void DeselectAll()
		{
			var enemies = UnitRepository.AllEnemies;
			for (int i = 0; i < enemies.Count; i++)
			{
				var enemy = enemies[i];
				enemy.HideMarker(EUnitMarkers.Selected);
			}
			
			UnitInfoView.Hide();
		}

		public void SelectSingle(IUnit unit)
		{
			for (int i = 0; i < UnitRepository.AllEnemies.Count; i++)
			{
				UnitRepository.AllEnemies[i].HideMarker(EUnitMarkers.Selected);
			}
			
			UnitInfoView.Show(unit);
			unit.ShowMarker(EUnitMarkers.Selected);
		}
	}
}
