using UnityEngine;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// A left drag in progress. The rectangle follows the drag and marks the units inside it;
    /// releasing the button selects them. The camera may still move, because the drag is anchored
    /// on ground points.
    /// </summary>
    public class UnitRectSelecting : InputState
    {
        public UnitRectSelecting(UserInputDispatcher dispatcher) : base(dispatcher) {}

        public override void OnSelection(Vector2 firstPoint, Vector2 secondPoint)
        {
            Dispatcher.SelectionRect.SetViewportPoints(firstPoint, secondPoint);
            Dispatcher.HumanArmy.MarkUnitsInRect(firstPoint, secondPoint);
        }

        /// <summary>
        /// Selects in the last reported rectangle. Shift adds to the selection. When units were
        /// selected, an enemy's selection is cleared.
        /// </summary>
        public override void OnLeftMouseUp(bool isTap)
        {
            var firstPoint = Dispatcher.FirstSlidePoint;
            var secondPoint = Dispatcher.SecondSlidePoint;
            bool selected;
            if (Dispatcher.MultiSelecting) {
                selected = Dispatcher.HumanArmy.SelectUnitsInRectAdditive(firstPoint, secondPoint);
            }
            else {
                selected = Dispatcher.HumanArmy.SelectUnitsInRect(firstPoint, secondPoint);
            }

            if (selected) {
                Dispatcher.AlienArmy.DeselectAll();
            }

            Dispatcher.SelectionRect.Hide();
            Dispatcher.State = Dispatcher.Idle;
        }

        public override void OnCameraMove(Vector2 delta)
        {
            Dispatcher.GameCamera.Move(delta);
        }

        public override void OnZoom(float delta)
        {
            Dispatcher.GameCamera.ZoomBy(delta);
        }

        /// <summary>
        /// Drops the drag without selecting; the release then ends in Idle as a drag, doing
        /// nothing.
        /// </summary>
        public override void OnCancel()
        {
            Dispatcher.SelectionRect.Hide();
            Dispatcher.State = Dispatcher.Idle;
        }
    }
}
