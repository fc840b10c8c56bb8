/*
 * A homing projectile that, on destruction, is only disabled, with no hit effect.
 */
using UnityEngine;
using Evtebex.Async;
using Evtebex.Utils;
using Evtebex.UI;

namespace Mars.Weapons {
	public class PlasmaSphere : HomingProjectile {

		protected override void Destroy(Vector3 position) {
			Disable();
		}

	}
}
