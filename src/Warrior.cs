/*
 * Defines the warrior unit. Game property objects, each created with its default value, hold its
 * move speed, health, aggro and attack radius, damage, attack frequency, projectile speed, splash
 * radius and price. Warriors start in the Enemy fraction and become selectable in Awake after the
 * base setup. They report their type as Units.Warrior, move only on the ground, and their weapons
 * reach every location area.
 */
using Mars.GameProperties;

namespace Mars
{
    public class Warrior : BaseUnit, ITransformProvider, IUnit
    {
        public Mars.GameProperties.MoveSpeed MaxSpeed = new Mars.GameProperties.MoveSpeed();
        public Mars.GameProperties.MaxHealth MaxHealth = new Mars.GameProperties.MaxHealth();
        public Mars.GameProperties.AggroRadius AggroRadius = new Mars.GameProperties.AggroRadius();
        public Mars.GameProperties.AttackRadius AttackRadius = new Mars.GameProperties.AttackRadius();
        public Mars.GameProperties.Damage Damage = new Mars.GameProperties.Damage();
        public Mars.GameProperties.AttackFrequency AttackFrequency = new Mars.GameProperties.AttackFrequency();
        public Mars.GameProperties.ProjectileSpeed BulletSpeed = new Mars.GameProperties.ProjectileSpeed();
        public Mars.GameProperties.SplashRadius SplashRadius = new Mars.GameProperties.SplashRadius();
        public Mars.GameProperties.CreationPrice CreationPrice = new Mars.GameProperties.CreationPrice();

        public Warrior()
        {
            // Set in the constructor, so the fraction already holds before Awake runs.
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            // The base Awake runs first, then IsSelectable is set, so the value set here is the
            // one that remains.
            base.Awake();
            IsSelectable = true;
        }

        public override Units UnitType
        {
            get
            {
                return Units.Warrior;
            }
        }

        public override LocationArea WeaponArea
        {
            get
            {
                return LocationArea.All;
            }
        }

        public override LocationArea MovementArea
        {
            get
            {
                return LocationArea.Ground;
            }
        }
    }
}
