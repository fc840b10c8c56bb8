/*
 * Checks WeaponEffectMapper's lookups by unit type: the hit effect depends on both attacker and
 * target, and the splash effect on the attacker alone.
 */
using Mars;
using Xunit;

namespace Mars.Tests
{
	public class CombatRulesTests
	{
		[Fact]
		public void HitEffectFollowsTheWeaponThenTheTarget()
		{
			// A rifle falls back to sparks for a target it does not list; a melee weapon shows nothing.
			Assert.Equal(WeaponHitEffectEnum.EffectSparks, WeaponEffectMapper.GetHitEffect(Units.Mech, Units.Tank));
			Assert.Equal(WeaponHitEffectEnum.None, WeaponEffectMapper.GetHitEffect(Units.Warrior, Units.Tank));
			Assert.Equal(WeaponHitEffectEnum.EffectBloodHuman, WeaponEffectMapper.GetHitEffect(Units.Warrior, Units.Marine));
			// A hunter hitting a mech gives a green plasma blast; a marine hitting a dyno gives no
			// effect.
			Assert.Equal(WeaponHitEffectEnum.GreenPlasmaBlast, WeaponEffectMapper.GetHitEffect(Units.Hunter, Units.Mech));
			Assert.Equal(WeaponHitEffectEnum.None, WeaponEffectMapper.GetHitEffect(Units.Marine, Units.Dyno));
		}

		[Fact]
		public void SplashComesFromTheAttackerOnly()
		{
			// A tank's attack splashes as a bazooka explosion; a marine's has no splash.
			Assert.Equal(WeaponHitEffectEnum.BazookaExplosion, WeaponEffectMapper.GetSplashEffect(Units.Tank));
			Assert.Equal(WeaponHitEffectEnum.None, WeaponEffectMapper.GetSplashEffect(Units.Marine));
		}
	}
}
