/*
 * Moves a barrel back and forth along its local z axis to show recoil. Awake caches the rest
 * position and a pulled-back position and passes its transform to the IBarrelCollection on the
 * same object. MoveBackward and MoveForward set a target, and Update moves the barrel toward it
 * until it arrives, then raises the matching completion event. Fire passes straight to the single
 * registered projectile emitter.
 */
using System;
using UnityEngine;
using Evtebex.Utils;
using Mars.GameProperties;

namespace Mars.Weapons
{
    public class BarrelRecoil : MonoBehaviour, IEmitterCollection
    {
        public float BarrelLenth;
        public float RecoilPower = 0.2f;
        public float BarrelSpeed;

        public Transform Transform { get; set; }
        public event Action ForwardMoveCompleted = () => { };
        public event Action BackwardMoveCompleted = () => { };

        private Vector3 Front;
        private Vector3 Back;
        private AttackFrequency AttackFrequency;

        void Awake()
        {
            Transform = transform;
            AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
            Front = this.Transform.localPosition;
            // The pull-back distance is BarrelLenth × RecoilPower, so a barrel of length 1 with
            // the default power of 0.2 moves 0.2 units back.
            Back = Front + new Vector3(0, 0, -BarrelLenth * RecoilPower);
            var barrelCollection = MonoExtensions.GetComponentAs<IBarrelCollection>(gameObject);
            barrelCollection.Add(Transform);
        }

        private bool NeedMoving;
        private Vector3 BarrelLocalTarget;

        void Update()
        {
            if (NeedMoving)
            {
                Move();
            }
        }

        private IProjectileEmitter ProjectileEmitter;
        public void Add(IProjectileEmitter emitter)
        {
            // Only one emitter is kept; a later call replaces the earlier one.
            ProjectileEmitter = emitter;
        }

        public void MoveForward()
        {
            BarrelLocalTarget = Front;
            NeedMoving = true;
        }

        public void MoveBackward()
        {
            BarrelLocalTarget = Back;
            NeedMoving = true;
        }

        public void Fire(IUnit target)
        {
            ProjectileEmitter.Fire(target);
        }

        private void Move()
        {
            // The speed is set to twice the travel distance times BarrelSpeed, so one full stroke
            // takes 1 / (2 × BarrelSpeed) seconds whatever the barrel length is; with BarrelSpeed
            // 1 it takes 0.5 seconds.
            var step = BarrelSpeed * BarrelLenth * RecoilPower * 2 * Time.deltaTime;
            Transform.localPosition = Vector3.MoveTowards(Transform.localPosition, BarrelLocalTarget, step);
            // MoveTowards lands exactly on the target, so exact equality is enough to detect
            // arrival. If the travel distance is zero, Front equals Back, and both events fire.
            if (Transform.localPosition == Front)
            {
                NeedMoving = false;
                ForwardMoveCompleted();
            }
            if (Transform.localPosition == Back)
            {
                NeedMoving = false;
                BackwardMoveCompleted();
            }
        }
    }
}
