/*
 * Base of the PC input modes, such as Idle, AggroMoving, FocusFireAttacking and Ignoring; each
 * keeps the dispatcher it is built with and reads from it what lies under the cursor and the
 * armies.
 */
using UnityEngine;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// One mode of the dispatcher. Every handler does nothing unless a state overrides it, and a
    /// state changes mode by setting Dispatcher.State.
    /// </summary>
    public abstract class InputState
    {
        /// <summary>
        /// Every state reaches the other states through it, so a handler can switch to any of them.
        /// </summary>
        protected readonly UserInputDispatcher Dispatcher;

        protected InputState(UserInputDispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public virtual void OnLeftMouseDown()
        {
        }

        public virtual void OnRightMouseDown()
        {
        }

        public virtual void OnLeftMouseDoubleClick()
        {
        }

        public virtual void OnRightMouseDoubleClick()
        {
        }

        /// <summary>
        /// isTap is false at the end of a drag; Idle and AggroMoving then give no order.
        /// </summary>
        public virtual void OnLeftMouseUp(bool isTap)
        {
        }

        public virtual void OnRightMouseUp(bool isTap)
        {
        }

        public virtual void OnCameraMove(Vector2 delta)
        {
        }

        public virtual void OnZoom(float delta)
        {
        }

        public virtual void OnAllTouchesUp()
        {
        }

        /// <summary>
        /// Idle passes the first report on to UnitRectSelecting with the same points.
        /// </summary>
        public virtual void OnSelection(Vector2 firstPoint, Vector2 secondPoint)
        {
        }

        public virtual void OnAttackClick()
        {
        }

        public virtual void OnCancel()
        {
        }

        public virtual void OnUpdate()
        {
        }
    }
}
