/*
 * Fires several weapons in turn. Each time the inherited timer completes a period, ShotEvent
 * starts exactly one listed weapon and stops all the others, then moves the active index on by one
 * and wraps it to zero. With three weapons, successive shots start weapons 0, 1, 2, 0 and so on.
 */
using System;
using System.Collections.Generic;
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex;
using UnityEngine;

namespace Mars.Weapons
{
    /// <summary>
    /// Оружейная система в которой несколько видов оружия стреляют попеременно
    /// </summary>
    public class AttackerMultiWeapon : AttackerBase, IWeaponSystem
    {
        private int IndexWeaponActive;
        private List<IWeaponObsolete> WeaponList = new List<IWeaponObsolete>();

        public void AddWeapon(IWeaponObsolete weapon)
        {
            WeaponList.Add(weapon);
        }

        new void Start()
        {
            WeaponList.Shuffle();
        }

        public override void StartAttack()
        {
            base.StartAttack();
            // The random extra of up to 0.5 seconds shortens the base wait of 0.6 seconds, so the
            // first shot comes between 0.1 and 0.6 seconds of ready time after the start.
            ShotTimer += UnityEngine.Random.Range(0f, 0.5f);
        }

        public override void StopAttack()
        {
            base.StopAttack();
            for (int i = 0; i < WeaponList.Count; i++)
            {
                WeaponList[i].StopAttack();
            }
        }

        protected override void ShotEvent()
        {
            base.ShotEvent();

            for (int i = 0; i < WeaponList.Count; i++)
            {
                if (i == IndexWeaponActive)
                {
                    WeaponList[i].StartAttack();
                }
                else
                {
                    WeaponList[i].StopAttack();
                }
            }

            IndexWeaponActive++;
            // With an empty list the index goes to 1, fails this test and is set back to 0, and
            // the loop above does nothing.
            if (IndexWeaponActive >= WeaponList.Count)
            {
                IndexWeaponActive = 0;
            }
        }
    }
}
