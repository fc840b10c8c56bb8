/*
 * Describes an enemy structure that moves on the ground but fires at air targets. BaseUnit reads
 * its type and areas through the overrides below, and the public fields hold its tuning values.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienAirTurret : BaseUnit, ITransformProvider, IUnit
    {
        /// <summary>
        /// Each instance carries its own copies of these settings. The projectile speed field is
        /// named BulletSpeed here, where other turrets use ProjectileSpeed.
        /// </summary>
        public MaxHealth MaxHealth = new MaxHealth();
        public AggroRadius AggroRadius = new AggroRadius();
        public AttackRadius AttackRadius = new AttackRadius();
        public Damage Damage = new Damage();
        public ProjectileSpeed BulletSpeed = new ProjectileSpeed();
        public AttackFrequency AttackFrequency = new AttackFrequency();

        public AlienAirTurret()
        {
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            // Assigned after base.Awake, so any selectability the base sets there is replaced and
            // players cannot select this unit.
            IsSelectable = false;
        }

        public override Units UnitType
        {
            get { return Units.AlienAirTurret; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.Air; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
