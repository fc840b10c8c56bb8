/*
 * Describes a player-side ground unit with a move speed whose weapon targets only the air. Its
 * type, areas and selectability come from the overrides and Awake, and its tuning values sit in
 * public fields.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AntiAircraftGun : BaseUnit, ITransformProvider, IUnit
    {
        public MoveSpeed MaxSpeed = new MoveSpeed();
        public MaxHealth MaxHealth = new MaxHealth();
        public AggroRadius AggroRadius = new AggroRadius();
        public AttackRadius AttackRadius = new AttackRadius();
        public Damage Damage = new Damage();
        public AttackFrequency AttackFrequency = new AttackFrequency();
        public ProjectileSpeed ProjectileSpeed = new ProjectileSpeed();

        public AntiAircraftGun()
        {
            // This is the only unit among these files built as Player faction; every alien unit
            // sets Enemy.
            Fraction = Fractions.Player;
        }

        protected override void Awake()
        {
            base.Awake();
            // Although this unit belongs to the player, it is still marked unselectable after
            // base.Awake.
            IsSelectable = false;
        }

        public override Units UnitType
        {
            get { return Units.AntiAircraftGun; }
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
