/*
 * Runs several weapons at once. Each call to AddWeapon adds one weapon to a list. StartAttack and
 * StopAttack switch Active and pass the same call to every listed weapon, while the inherited
 * Update keeps raising HasFired on the unit's attack period.
 */
using System.Collections.Generic;
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex;
using UnityEngine;

namespace Mars.Weapons
{
    /// <summary>
    /// Оружейная система в которой несколько видов оружия стреляют одновременно
    /// </summary>
    public class AttackerMultiSimultaneously : AttackerBase, IWeaponSystem
    {
        private List<IWeaponObsolete> WeaponList = new List<IWeaponObsolete>();
        
        public void AddWeapon(IWeaponObsolete weapon)
        {
            WeaponList.Add(weapon);
        }

        public override void StartAttack()
        {
            // Unlike the base StartAttack, this does not reset ShotTimer, so the inherited cycle
            // continues from wherever it stopped.
            Active = true;
            for (int i = 0; i < WeaponList.Count; i++)
            {
                WeaponList[i].StartAttack();
            }
        }

        public override void StopAttack()
        {
            Active = false;
            for (int i = 0; i < WeaponList.Count; i++)
            {
                WeaponList[i].StopAttack();
            }
        }
    }
}
