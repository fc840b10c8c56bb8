/*
 * Filters a unit list down to living, selectable Player units and caches the result for one frame,
 * so repeated GetList calls within that frame reuse it.
 */
using System.Collections.Generic;
using Evtebex.Collections;
using UnityEngine;

namespace Mars
{
	public class SelectableUnitsCache
	{
		int FrameIndex;
		IList<IUnit> SelectableUnits = new ZeroList<IUnit>();
		IList<IUnit> AllUnits;

		public SelectableUnitsCache(IList<IUnit> units)
		{
			AllUnits = units;
		}

		public IList<IUnit> GetList()
		{
			// Rebuilds only when the frame number has changed; the same list object is cleared and
			// refilled, so callers holding it see the new contents.
			if (FrameIndex != Time.frameCount)
			{
				SelectableUnits.Clear();
				FrameIndex = Time.frameCount;

				for (int i = 0; i < AllUnits.Count; i++)
				{
					var unit = AllUnits[i];
					if (!unit.IsSelectable || unit.Fraction != Fractions.Player || unit.IsDead())
					{
						continue;
					}

					SelectableUnits.Add(unit);
				}
			}

			return SelectableUnits;
		}
	}
}
