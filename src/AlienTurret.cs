/*
 * Describes an enemy ground gun that fires at ground targets. It holds its aggro, attack, damage,
 * rate and projectile settings as public fields, and it returns its type and areas through the
 * overrides that BaseUnit reads.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
	public class AlienTurret : BaseUnit, ITransformProvider, IUnit
    {
        public MaxHealth MaxHealth = new MaxHealth();
        public AggroRadius AggroRadius = new AggroRadius();
        public AttackRadius AttackRadius = new AttackRadius();
        public Damage Damage = new Damage();
        public AttackFrequency AttackFrequency = new AttackFrequency();
        public ProjectileSpeed ProjectileSpeed = new ProjectileSpeed();

        public AlienTurret()
        {
            // Set in the constructor so the faction is Enemy before Awake or any other Unity
            // callback runs.
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            // Written after base.Awake, so this turret cannot be selected whatever the base
            // assigns.
            IsSelectable = false;
        }

        public override Units UnitType
        {
            get { return Units.AlienTurret; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.Ground; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
