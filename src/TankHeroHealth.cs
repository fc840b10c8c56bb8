/*
 * Hero health variant that reports the tank health-restore effect.
 */
using Mars.Effects;

namespace Mars
{
	public class TankHeroHealth : HeroHealth
	{
		protected override UnitEffects HealthEffect
		{
			get {
				return UnitEffects.TankHealthRestore;
			}
		}
	}
}
