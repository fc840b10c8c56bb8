using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// The PC input. Each frame it reads the mouse and keyboard and feeds the UserInputDispatcher
    /// on the same object: the cursor's viewport point first, then the button presses, the drag,
    /// the releases, the attack and cancel keys, and the camera moves (arrow keys) and zoom
    /// (mouse wheel) unless the camera is locked.
    /// </summary>
    public class StandaloneUserInput : MonoBehaviour, IUserInput
    {
        private const int LeftButton = 0;
        private const int RightButton = 1;
        private const string ZoomAxis = "Mouse ScrollWheel";
        private const KeyCode AttackKey = KeyCode.A;
        private const KeyCode CancelKey = KeyCode.Escape;

        /// <summary>
        /// Raised when a mouse button is pressed over the scene, not over UI, while input is
        /// enabled.
        /// </summary>
        public event Action SceneTouched = () => {};

        private UserInputDispatcher Dispatcher;
        private bool IsEnabled = true;
        private bool IsCameraLocked;

        private void Awake()
        {
            Dispatcher = GetComponent<UserInputDispatcher>();
        }

        private void Update()
        {
            var mousePosition = Input.mousePosition;
            var viewportPoint = new Vector2(mousePosition.x / Screen.width, mousePosition.y / Screen.height);

            // The handlers below read what DoUpdate finds under the cursor, so it runs first.
            Dispatcher.DoUpdate(viewportPoint);

            if (Input.GetMouseButtonDown(LeftButton)) {
                RaiseSceneTouched();
                Dispatcher.LeftMouseDown(viewportPoint);
            }

            if (Input.GetMouseButtonDown(RightButton)) {
                RaiseSceneTouched();
                Dispatcher.RightMouseDown(viewportPoint);
            }

            if (Input.GetMouseButton(LeftButton)) {
                Dispatcher.Slide();
            }

            var leftUp = Input.GetMouseButtonUp(LeftButton);
            var rightUp = Input.GetMouseButtonUp(RightButton);
            if (leftUp) {
                Dispatcher.LeftMouseUp(viewportPoint);
            }

            if (rightUp) {
                Dispatcher.RightMouseUp(viewportPoint);
            }

            if ((leftUp || rightUp) && !Input.GetMouseButton(LeftButton) && !Input.GetMouseButton(RightButton)) {
                Dispatcher.AllTouchesUp();
            }

            if (Input.GetKeyDown(AttackKey)) {
                Dispatcher.AttackClick();
            }

            if (Input.GetKeyDown(CancelKey)) {
                Dispatcher.Cancel();
            }

            if (IsCameraLocked) {
                return;
            }

            var delta = GetCameraDelta();
            if (delta != Vector2.zero) {
                Dispatcher.CameraMove(delta);
            }

            var zoom = Input.GetAxis(ZoomAxis);
            if (zoom != 0f) {
                Dispatcher.Zoom(zoom);
            }
        }

        public void Enable()
        {
            IsEnabled = true;
            Dispatcher.Enable();
        }

        public void Disable()
        {
            IsEnabled = false;
            Dispatcher.Disable();
        }

        public void LockCamera()
        {
            IsCameraLocked = true;
        }

        public void UnlockCamera()
        {
            IsCameraLocked = false;
        }

        private void RaiseSceneTouched()
        {
            if (IsEnabled && !EventSystem.current.IsPointerOverGameObject()) {
                SceneTouched();
            }
        }

        /// <summary>
        /// The arrow keys give one unit per second on each axis, which GameCamera.Move scales to
        /// world units.
        /// </summary>
        private static Vector2 GetCameraDelta()
        {
            var direction = Vector2.zero;
            if (Input.GetKey(KeyCode.LeftArrow)) {
                direction.x -= 1f;
            }

            if (Input.GetKey(KeyCode.RightArrow)) {
                direction.x += 1f;
            }

            if (Input.GetKey(KeyCode.DownArrow)) {
                direction.y -= 1f;
            }

            if (Input.GetKey(KeyCode.UpArrow)) {
                direction.y += 1f;
            }

            return direction * Time.deltaTime;
        }
    }
}
