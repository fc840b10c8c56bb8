using Mars.UI;
using UnityEngine;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// The attack is armed (attack key pressed with units selected, attack cursor shown). A left
    /// press on an enemy hands over to FocusFireAttacking; a left click on the ground orders the
    /// selection to move there aggressively. A right click or Cancel disarms the attack without an
    /// order.
    /// </summary>
    public class AggroMoving : InputState
    {
        public AggroMoving(UserInputDispatcher dispatcher) : base(dispatcher) {}

        public override void OnLeftMouseDown()
        {
            if (!Dispatcher.AlienUnit.IsNullOrNotAlive()) {
                Dispatcher.State = Dispatcher.PostDoubleTouch;
            }
        }

        /// <summary>
        /// A press soon after the one before still aims the attack.
        /// </summary>
        public override void OnLeftMouseDoubleClick()
        {
            OnLeftMouseDown();
        }

        /// <summary>
        /// A drag gives no order but still disarms the attack.
        /// </summary>
        public override void OnLeftMouseUp(bool isTap)
        {
            if (isTap) {
                Dispatcher.HumanArmy.AggressiveMoveSelectedTo(Dispatcher.GroundPoint);
            }

            Disarm();
        }

        public override void OnRightMouseUp(bool isTap)
        {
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

        public override void OnZoom(float delta)
        {
            Dispatcher.GameCamera.ZoomBy(delta);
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
