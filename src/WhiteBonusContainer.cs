/*
 * A bonus container whose only addition to AbstractBonusContainer is reporting its unit type as
 * WhiteBonusContainer.
 */
using UnityEngine;
using Mars.GameProperties;
using Mars.Weapons;
using Evtebex.Async;
using Evtebex.UI;
using Evtebex.Utils;
using Mars.Effects;
using Mars.UnitBehaviour;


namespace Mars {
	public class WhiteBonusContainer : AbstractBonusContainer {

		public override Units UnitType { get { return Units.WhiteBonusContainer; } }
	}
}
