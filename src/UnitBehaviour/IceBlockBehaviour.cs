/*
 * An ice block takes no orders: its move, follow, attack and mode methods are empty, and it never
 * reports being selectable or selected. OnShot is empty and PrepareForDeath adds nothing beyond
 * the base class. It only manages sound, starting the idle sound in Awake if the mission has
 * already started, or when the mission runs.
 */
namespace Mars.UnitBehaviour
{
    using Mars.Weapons;
    using Evtebex.Utils;
    using UnityEngine;

    public class IceBlockBehaviour : UnitBehaviour, IUnitBehaviour
    {
        protected ITimers Timers;

        protected override void Awake()
        {
            base.Awake();
            Timers = CompositionRoot.GetTimers();
            
            CompositionRoot.GetCurrentMission(mission =>
            {
                if (mission.IsStarted)
                {
                    Sound.Idle();
                }
            });
        }
        
        protected override void OnMissionRun()
        {
            base.OnMissionRun();
            Sound.Idle();
        }

        #region IUnitBehaviour

        /// <summary>
        /// The setters discard their values, so selecting this unit has no effect.
        /// </summary>
        public bool IsSelectable { get { return false; } set { } }

        public bool IsSelected { get { return false; } set { } }

        public void OnShot()
        {
        }

        public override void Follow(IUnit target)
        {
        }

        public override void Move(Vector3 position)
        {
        }

        public override void AggressiveMove(Vector3 position)
        {
        }

        public override void AggressiveMove(IRoute route)
        {
        }

        public override void Attack(IUnit target)
        {
        }

        public override void ToggleMode()
        {
        }

        #endregion

        #region IUnitDeathBehaviour

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();
        }

        #endregion
    }
}
