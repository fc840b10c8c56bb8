/*
 * A homing projectile that, when destroyed, plays a pooled plasma blast effect at the given
 * position and then disables itself.
 */
using UnityEngine;
using Evtebex.Async;
using Evtebex.Utils;
using Evtebex.UI;
using Mars.Effects;

namespace Mars.Weapons {
	public class YellowPlasma : HomingProjectile {

		protected override void Destroy(Vector3 position) {
			var go = this.ResourceManager.GetFromPool<WeaponHitEffectEnum, BlastEffectParticles>(WeaponHitEffectEnum.GreenPlasmaBlast);
			go.transform.position = position;
			go.Play();

			Disable();
		}

	}
}
