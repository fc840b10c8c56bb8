/*
 * Bonus container whose unit type is OrangeBonusContainer; everything else comes from
 * AbstractBonusContainer.
 */
using UnityEngine;
using Evtebex.Utils;
using Apex;

namespace Mars
{
	public class OrangeBonusContainer: AbstractBonusContainer
	{
		public override Units UnitType
		{
			get { return Units.OrangeBonusContainer; }
		}
	}
}
