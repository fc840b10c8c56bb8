using UnityEngine;
using System;
using Mars.UnitBehaviour;
using Mars.GameProperties;
using Evtebex;

namespace Mars.Weapons
{
    /// <summary>
    /// Вешается на юнита чтобы он стрелял из оружия
    /// </summary>
    [Obsolete]
    public class AttackerWeapon : AttackerBase, IShotEventSource
    {
        /// <summary>
        /// Timing comes entirely from AttackerBase; this class only declares the recoil event.
        /// </summary>
        public event Action OnRecoil = () => { };
    }
}
