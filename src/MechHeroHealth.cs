/*
 * Hero health for mechs that uses the mech health-restore effect as its HealthEffect.
 */
namespace Mars
{
    using Mars.Effects;

    public class MechHeroHealth : HeroHealth
    {
        protected override UnitEffects HealthEffect
        {
            get
            {
                return UnitEffects.MechHealthRestore;
            }
        }
    }
}
