/*
 * Describes an enemy ground gun that fires at ground targets. Besides the usual aggro and attack
 * radii it has a splash radius. BaseUnit reads its type and areas from the overrides, and the
 * public fields hold its tuning values.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienGunAntiunit : BaseUnit, ITransformProvider, IUnit
    {
        public MaxHealth MaxHealth = new MaxHealth();
        public AggroRadius AggroRadius = new AggroRadius();
        public AttackRadius AttackRadius = new AttackRadius();
        /// <summary>
        /// Of the units shown, only this one carries a splash radius.
        /// </summary>
        public SplashRadius SplashRadius = new SplashRadius();
        public Damage Damage = new Damage();
        public ProjectileSpeed ProjectileSpeed = new ProjectileSpeed();
        public AttackFrequency AttackFrequency = new AttackFrequency();

        public AlienGunAntiunit()
        {
            // Set in the constructor, so the faction is already Enemy before Awake runs.
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = false;
        }

        public override Units UnitType
        {
            get { return Units.AlienGunAntiunit; }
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
