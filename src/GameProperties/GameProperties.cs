/*
 * Small wrapper types, one per unit stat, each holding a single Value. Separate types let a stat
 * be looked up by its type, as UnitProperties.Get<AttackRadius> and Unit.Properties.Get<MaxHealth>
 * do elsewhere in this code. DefaultDamage and the general stats below carry an implicit
 * conversion, so a wrapper can be used where a float is expected, or an int for CreationPrice. The
 * DamageTo classes have no conversion and must be read through Value.
 */
using System;
using UnityEngine;

namespace Mars.GameProperties
{
    public class DefaultDamage
    {
        /// <summary>
        /// The implicit conversion reads Value, so converting a null reference throws.
        /// </summary>
        public float Value;
        
        public static implicit operator float(DefaultDamage damage) => damage.Value;
    }
    
    [Serializable]
    public class DamageToDyno
    {
        /// <summary>
        /// Per-target damage amounts follow, one class for each kind of target unit, each with the
        /// same single field.
        /// </summary>
        public float Value;
    }
    
    [Serializable]
    public class DamageToHunter
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToWarrior
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAlienAntenna
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAlienFactory
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAlienGenerator
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAlienGunDouble
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAlienGunSingle
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAlienLab
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAlienWall
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToPterosaur
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToMarine
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToBazooka
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToMortar
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToKazarma
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToLaboratory
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToFactory
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToHumanTurret
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToHumanWall
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToTank
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToMech
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToHelicopter
    {
        public float Value;
    }
    
    [Serializable]
    public class DamageToAntiAircraftGun
    {
        public float Value;
    }
    
    
    [Serializable]
    public class DamageToCommandCenter
    {
        public float Value;
    }

    [Serializable]
    public class DamageToAlienGunAntiunit
    {
        public float Value;
    }
    
    //Default game properties
    [Serializable]
    public class MaxHealth
    {
        /// <summary>
        /// Health uses this as the ceiling: OnEnable fills CurrentHealth to it and Restore(points)
        /// clamps to it.
        /// </summary>
        public float Value;
        
        public static implicit operator float(MaxHealth health) => health.Value;
    }
    
    [Serializable]
    public class RestoreHealthSpeed
    {
        public float Value;
        
        public static implicit operator float(RestoreHealthSpeed restoreSpeed) => restoreSpeed.Value;
    }
    
    [Serializable]
    public class MoveSpeed
    {
        public float Value;
        
        public static implicit operator float(MoveSpeed speed) => speed.Value;
    }
    
    [Serializable]
    public class Damage
    {
        public float Value;
        public static implicit operator float(Damage damage) => damage.Value;
    }
    
    [Serializable]
    public class SplashRadius
    {
        public float Value;
        
        public static implicit operator float(SplashRadius radius) => radius.Value;
    }
    
    [Serializable]
    public class Armor
    {
        public float Value;
        
        public static implicit operator float(Armor armor) => armor.Value;
    }
    
    [Serializable]
    public class AggroRadius
    {
        public float Value;
        
        public static implicit operator float(AggroRadius radius) => radius.Value;
    }
    
    [Serializable]
    public class AttackRadius
    {
        /// <summary>
        /// GizmosAttackRadius draws its editor sphere with this value through the float conversion.
        /// </summary>
        public float Value;
        
        public static implicit operator float(AttackRadius radius) => radius.Value;
    }
    
    [Serializable]
    public class AttackFrequency
    {
        public float Value;
        
        public static implicit operator float(AttackFrequency speed) => speed.Value;
    }
    
    [Serializable]
    public class ProjectileSpeed
    {
        public float Value;
        
        public static implicit operator float(ProjectileSpeed speed) => speed.Value;
    }
    
    [Serializable]
    public class CreationPrice
    {
        /// <summary>
        /// The only int-valued stat; its conversion yields an int, so it fits integer arithmetic
        /// without a cast.
        /// </summary>
        public int Value;
        
        public static implicit operator int(CreationPrice price) => price.Value;
    }
    
    [Serializable]
    public class CreationTime
    {
        public float Value;
        
        public static implicit operator float(CreationTime time) => time.Value;
    }
}
