using Mars.UI;
using UnityEngine;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// The armed attack was pressed on an enemy. Releasing over a living enemy orders the
    /// selection to focus fire on it; releasing anywhere else gives no order. Either way the attack
    /// is disarmed.
    /// </summary>
    public class FocusFireAttacking : InputState
    {
        public FocusFireAttacking(UserInputDispatcher dispatcher) : base(dispatcher) {}

        public override void OnLeftMouseUp(bool isTap)
        {
            var target = Dispatcher.AlienUnit;
            if (!target.IsNullOrNotAlive()) {
                Dispatcher.HumanArmy.FocusFire(target);
            }

            Disarm();
        }

        public override void OnCancel()
        {
            Disarm();
        }

        public override void OnCameraMove(Vector2 delta)
        {
            Dispatcher.GameCamera.Move(delta);
        }

        public override void OnUpdate()
        {
            var alienUnit = Dispatcher.AlienUnit;
            if (!alienUnit.IsNullOrNotAlive()) {
                alienUnit.ShowHealthBar();
            }
        }

        private void Disarm()
        {
            Dispatcher.Cursor.SetCursor(CursorType.Idle);
            Dispatcher.State = Dispatcher.Idle;
        }
    }
}
