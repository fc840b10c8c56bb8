/*
 * Re-raises a parent weapon's shots after a delay. Awake subscribes to HasFired and OnRecoil on
 * the IWeaponObsolete of the parent object, so this object must have a parent. Each parent shot
 * sets a one-off timer that raises this component's own HasFired after DelayTime, and each parent
 * recoil calls SetNOOP on that same timer.
 */
using System;
using Evtebex;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class DelayedShot : MonoBehaviour, IShotEventSource
    {
        private UpdateTimer ShotTimer;
        public float DelayTime;

        public event Action HasFired = () => { };

        public event Action OnRecoil = () => { };

        void Awake()
        {
            var weapon = transform.parent.gameObject.GetComponentAs<IWeaponObsolete>();
            weapon.HasFired += Shot;
            weapon.OnRecoil += Recoil;
            ShotTimer = new UpdateTimer(gameObject);
        }

        void Update()
        {

        }

        private void Shot()
        {
            ShotTimer.SetOnce(this.DelayTime, this.HasFired);
        }

        private void Recoil()
        {
            ShotTimer.SetNOOP();
        }

        public void StartAttack()
        {
        }

        public void StopAttack()
        {
        }
    }
}
