/*
 * Turret explosion with Power raised from 400 to 500 and the BigExplosion02 sound.
 */
namespace Mars.Effects
{
    public class HumanTurretExplosion : TurretExplosion
    {
        private HumanTurretExplosion()
        {
            this.Power = 500;
        }

        protected override Sounds ExplosionSound 
        {
            get
            {
                return Sounds.BigExplosion02;
            }
        }
    }
}
