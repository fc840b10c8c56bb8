using Mars.UI;
using UnityEngine;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// The default state. A left click opens a clickable object or selects the unit under the
    /// cursor, and on bare ground clears the selection; a left drag starts a rectangle selection; a
    /// right click attacks the enemy under the cursor or moves the selection to the ground point;
    /// the attack key arms an attack for the next left click.
    /// </summary>
    public class Idle : InputState
    {
        public Idle(UserInputDispatcher dispatcher) : base(dispatcher) {}

        /// <summary>
        /// Only a click, not the end of a drag, acts. A clickable object comes first, then a
        /// player unit, then an enemy.
        /// </summary>
        public override void OnLeftMouseUp(bool isTap)
        {
            if (!isTap) {
                return;
            }

            var clickable = Dispatcher.ClickSelectObject as IClickable;
            if (clickable != null) {
                Dispatcher.HumanArmy.DeselectAll();
                Dispatcher.AlienArmy.DeselectAll();
                clickable.OnClick();
                return;
            }

            var playerUnit = Dispatcher.PlayerUnit;
            if (!playerUnit.IsNullOrNotAlive() && playerUnit.IsSelectable) {
                Dispatcher.AlienArmy.DeselectAll();
                // Shift adds to the selection instead of replacing it.
                if (Dispatcher.MultiSelecting) {
                    Dispatcher.HumanArmy.SelectSingleAdditive(playerUnit);
                }
                else {
                    Dispatcher.HumanArmy.SelectSingle(playerUnit);
                }
                return;
            }

            var alienUnit = Dispatcher.AlienUnit;
            if (!alienUnit.IsNullOrNotAlive()) {
                Dispatcher.HumanArmy.DeselectAll();
                Dispatcher.AlienArmy.SelectSingle(alienUnit);
                return;
            }

            Dispatcher.HumanArmy.DeselectAll();
            Dispatcher.AlienArmy.DeselectAll();
        }

        /// <summary>
        /// A double click on a player unit selects every unit of its type on screen; on anything
        /// else it selects all units on screen.
        /// </summary>
        public override void OnLeftMouseDoubleClick()
        {
            var playerUnit = Dispatcher.PlayerUnit;
            if (!playerUnit.IsNullOrNotAlive() && playerUnit.IsSelectable) {
                Dispatcher.HumanArmy.SelectUnitsAtScreenOfType(playerUnit.UnitType);
            }
            else {
                Dispatcher.HumanArmy.SelectAllUnitsAtScreen();
            }
        }

        /// <summary>
        /// A right drag gives no order.
        /// </summary>
        public override void OnRightMouseUp(bool isTap)
        {
            if (!isTap) {
                return;
            }

            var alienUnit = Dispatcher.AlienUnit;
            if (!alienUnit.IsNullOrNotAlive()) {
                Dispatcher.HumanArmy.FocusFire(alienUnit);
            }
            else {
                Dispatcher.HumanArmy.MoveSelectedTo(Dispatcher.GroundPoint);
            }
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
        /// The first report of a drag shows the rectangle and hands the drag to UnitRectSelecting.
        /// </summary>
        public override void OnSelection(Vector2 firstPoint, Vector2 secondPoint)
        {
            Dispatcher.SelectionRect.Show();
            Dispatcher.State = Dispatcher.UnitRectSelecting;
            Dispatcher.State.OnSelection(firstPoint, secondPoint);
        }

        /// <summary>
        /// Arms the attack only when some unit is selected.
        /// </summary>
        public override void OnAttackClick()
        {
            if (Dispatcher.HumanArmy.SelectedUnits.Count == 0) {
                return;
            }

            Dispatcher.HumanArmy.HighlightTargets();
            Dispatcher.Cursor.SetCursor(CursorType.Attack);
            Dispatcher.State = Dispatcher.AggroMoving;
        }

        /// <summary>
        /// Shows the health bars of the living units under the cursor.
        /// </summary>
        public override void OnUpdate()
        {
            var playerUnit = Dispatcher.PlayerUnit;
            var alienUnit = Dispatcher.AlienUnit;
            var unitWithHealth = Dispatcher.UnitWithHealth;
            if (!playerUnit.IsNullOrNotAlive()) {
                playerUnit.ShowHealthBar();
            }

            if (!alienUnit.IsNullOrNotAlive()) {
                alienUnit.ShowHealthBar();
            }

            if (!unitWithHealth.IsNullOrNotAlive()) {
                unitWithHealth.ShowHealthBar();
            }
        }
    }
}
