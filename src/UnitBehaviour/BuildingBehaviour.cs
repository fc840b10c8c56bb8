/*
 * Behaviour for buildings. Every movement and attack command does nothing, both selection
 * properties always read false and ignore writes, and death deactivates the game object after the
 * base handling. Timers come from the composition root and are left for subclasses to use. The
 * idle sound starts from Awake if the current mission has already started, and otherwise from
 * OnMissionRun.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class BuildingBehaviour : UnitBehaviour, IUnitBehaviour
    {
        protected ITimers Timers;

        protected override void Awake()
        {
            base.Awake();

            Timers = CompositionRoot.GetTimers();

            // Covers a mission that has already started by the time the callback runs, so the idle
            // sound does not depend on OnMissionRun alone.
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

        public bool IsSelectable
        {
            get { return false; }
            set { }
        }

        public bool IsSelected
        {
            get { return false; }
            set { }
        }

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

        protected override void PrepareForDeath()
        {
            base.PrepareForDeath();

            gameObject.SetActive(false);
        }
    }
}
