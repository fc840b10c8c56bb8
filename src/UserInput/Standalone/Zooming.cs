/*
 * An input state in which only zooming and button releases act. Wheel zoom goes to the game
 * camera, and a left-button release or all touches up returns the dispatcher to Idle; every other
 * event is ignored. Each frame it shows the health bars of the hovered player and enemy units.
 */
using UnityEngine;

namespace Mars.UserInput.Standalone
{
    public class Zooming : InputState
    {
        public Zooming(UserInputDispatcher dispatcher) : base(dispatcher) {}

        public override void OnLeftMouseDown()
        {
        }

        public override void OnRightMouseDown()
        {
        }

        public override void OnLeftMouseDoubleClick()
        {
        }

        public override void OnRightMouseDoubleClick()
        {
        }

        public override void OnLeftMouseUp(bool isTap)
        {
            Dispatcher.State = Dispatcher.Idle;
        }

        public override void OnCameraMove(Vector2 delta)
        {
        }

        public override void OnZoom(float delta)
        {
            Dispatcher.GameCamera.ZoomBy(delta);
        }

        public override void OnAllTouchesUp()
        {
            Dispatcher.State = Dispatcher.Idle;
        }

        public override void OnSelection(Vector2 firstPoint, Vector2 secondPoint)
        {
        }

        public override void OnRightMouseUp(bool isTap)
        {
        }

        public override void OnAttackClick()
        {
        }

        public override void OnCancel()
        {
        }

        public override void OnUpdate()
        {
            var playerUnit = Dispatcher.PlayerUnit;
            var alienUnit = Dispatcher.AlienUnit;
            // IsNullOrNotAlive covers both an empty hover and a dead unit, so only a present, live
            // unit shows a bar.
            if (!playerUnit.IsNullOrNotAlive()) {
                playerUnit.ShowHealthBar();
            }

            if (!alienUnit.IsNullOrNotAlive()) {
                alienUnit.ShowHealthBar();
            }
        }
    }
}
