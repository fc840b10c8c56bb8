/*
 * Turns pointer and key events into calls on the current input state, which decides what they
 * mean. Each frame DoUpdate raycasts from the pointer to refresh the ground point, the clickable
 * object, and the enemy, player and health-collider units under it; the states read these as
 * properties. Mouse-down handlers detect double clicks and record the ground point where the press
 * began. A drag clears the click flag, and Slide then reports the drag as a selection. States
 * switch by assigning the public State field.
 */
using Mars.UI;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Mars.UserInput.Standalone
{
    public class UserInputDispatcher : MonoBehaviour
    {
        /// <summary>
        /// This is the maximum length of every sphere cast and ground raycast, in world units.
        /// </summary>
        private const float RayCastDistance = 300f;
        private const float MaxTapTime = 0.3f; // seconds
        private const float MaxDoubleTouchTime = 0.3f;
        /// <summary>
        /// Measured in world units on the ground, not screen pixels. Once the ground point moves
        /// more than this from the press point, the press stops counting as a click and becomes a
        /// drag.
        /// </summary>
        public const float MinSlideDistance = 2f;

        public IUnit AlienUnit { get; private set; }
        public IUnit PlayerUnit { get; private set; }
        public IUnit UnitWithHealth { get; private set; }

        public Vector3 GroundPoint { get; private set; }
        public IClickSelect ClickSelectObject { get; private set; }

        public Vector2 LastTouchDownPoint { get; private set; }
        public Vector3 LeftMouseDownPoint { get; private set; }
        public Vector3 RightMouseDownPoint { get; private set; }
        public Vector2 FirstSlidePoint { get; private set; }
        public Vector2 SecondSlidePoint { get; private set; }

        public bool IsLeftMouseClick { get; private set; }
        public bool IsRightMouseClick { get; private set; }

        public GameCamera GameCamera { get; private set; }
        public IArmy HumanArmy { get; private set; }
        public IArmy AlienArmy { get; private set; }
        public SelectionTrail SelectionTrail { get; private set; }
        public SelectionRect SelectionRect { get; private set; }
        public SpriteManager SpriteManager { get; private set; }
        public ICursor Cursor { get; private set; }

        public InputState State;

        public bool MultiSelecting { get; private set; }

        public Idle Idle { get; private set; }
        public Ignoring Ignoring { get; private set; }
        public AggroMoving AggroMoving { get; private set; }
        public FocusFireAttacking PostDoubleTouch { get; private set; }
        public UnitRectSelecting UnitRectSelecting { get; private set; }

        private bool IsMouseDown { get; set; }
        private float LeftMouseDownTime = 0;
        private float RightMouseDownTime = 0;

        private void Awake()
        {
            // All states are built once here and share this dispatcher, so a switch only reassigns
            // State. Input starts in Idle with the idle cursor.
            Cursor = CompositionRoot.GetCursor();
            AlienArmy = CompositionRoot.GetAlienArmy();
            HumanArmy = CompositionRoot.GetHumanArmy();
            GameCamera = CompositionRoot.GetGameCamera();
            SelectionRect = CompositionRoot.GetSelectionRect();
            SelectionTrail = CompositionRoot.GetSelectionTrail();
            Idle = new Idle(this);
            Ignoring = new Ignoring(this);
            AggroMoving = new AggroMoving(this);
            PostDoubleTouch = new FocusFireAttacking(this);
            UnitRectSelecting = new UnitRectSelecting(this);
            State = Idle;
            Cursor.SetCursor(CursorType.Idle);
        }

        /// <summary>
        /// The mouse-down handlers and Slide use the GroundPoint left by the latest call here, so
        /// this has to run with the current pointer position first.
        /// </summary>
        public void DoUpdate(Vector2 viewportPoint)
        {
            Ray ray = GameCamera.MainCamera.ViewportPointToRay(viewportPoint);
            ClickSelectObject = GetClickSelectObject(ray);

            Vector3 groundPoint = GetGroundHitPoint(ray);
            GroundPoint = groundPoint;

            AlienUnit = GetTouchedUnit(viewportPoint, Layers.BodyEnemy);
            PlayerUnit = GetTouchedUnit(viewportPoint, Layers.BodyPlayer);
            UnitWithHealth = GetUnitWithHealthUnderCursor(viewportPoint, Layers.BodyPlayer);

            // Example: a press at ground (0,0,0) and a pointer now at (2.5,0,0) give 2.5 > 2,
            // which clears the flag. The up event then reports no tap, and Slide starts reporting
            // a selection.
            if (IsLeftMouseClick && Vector3.Distance(LeftMouseDownPoint, GroundPoint) > MinSlideDistance) {
                IsLeftMouseClick = false;
            }

            if (IsRightMouseClick && Vector3.Distance(RightMouseDownPoint, GroundPoint) > MinSlideDistance) {
                IsRightMouseClick = false;
            }

            MultiSelecting = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

            State.OnUpdate();
        }

        public void LeftMouseDown(Vector2 viewportPoint)
        {
            // A press over a UI element is dropped entirely, so it neither reaches the state nor
            // starts a click.
            bool isOnGui = IsPointerOverUIObject();
            if (isOnGui) {
                return;
            }

            IsMouseDown = true;

            float diff = Time.time - LeftMouseDownTime;
            // The flag is still true only if no drag cleared it since the last press. Example: a
            // press at 10.0 s stores 10.0, and a press at 10.2 s gives 0.2 < 0.3, a double click.
            // The time is not updated on a double click, so a third press at 10.25 s also counts
            // as one.
            if (diff < MaxTapTime && IsLeftMouseClick) {
                State.OnLeftMouseDoubleClick();
            }
            else {
                LeftMouseDownTime = Time.time;
                State.OnLeftMouseDown();
            }

            // This is set after the dispatch, so even a double click starts a fresh click from
            // this press point.
            IsLeftMouseClick = true;
            LeftMouseDownPoint = GroundPoint;
        }

        public void RightMouseDown(Vector2 viewportPoint)
        {
            bool isOnGui = IsPointerOverUIObject();
            if (isOnGui) {
                return;
            }

            float diff = Time.time - RightMouseDownTime;
            if (diff < MaxTapTime && IsRightMouseClick) {
                State.OnRightMouseDoubleClick();
            }
            else{
                RightMouseDownTime = Time.time;
                State.OnRightMouseDown();
            }

            IsRightMouseClick = true;
            RightMouseDownPoint = GroundPoint;
        }

        public void LeftMouseUp(Vector2 viewportPoint)
        {
            // The up event does not reset the click flag; only a drag in DoUpdate clears it.
            IsMouseDown = false;
            State.OnLeftMouseUp(IsLeftMouseClick);
        }

        public void RightMouseUp(Vector2 viewportPoint)
        {
            State.OnRightMouseUp(IsRightMouseClick);
        }

        public void AllTouchesUp()
        {
            State.OnAllTouchesUp();
        }

        public void CameraMove(Vector2 delta)
        {
            State.OnCameraMove(delta);
        }

        public void Zoom(float delta)
        {
            bool pointerOverGui = EventSystem.current.IsPointerOverGameObject();
            if (pointerOverGui) {
                return;
            }

            State.OnZoom(delta);
        }

        public void Slide()
        {
            // Only a held left button whose click a drag has cancelled counts here. Both ends are
            // world ground points projected back to viewport space on each call, so the start
            // corner stays on the same ground spot as the camera moves.
            if (IsMouseDown && !IsLeftMouseClick) {
                Vector2 dragStartLocation = GetViewportPoint(LeftMouseDownPoint);
                Vector2 dragEndLocation = GetViewportPoint(GroundPoint);

                FirstSlidePoint = dragStartLocation;
                SecondSlidePoint = dragEndLocation;
                State.OnSelection(dragStartLocation, dragEndLocation);
            }
        }

        public void AttackClick()
        {
            State.OnAttackClick();
        }

        public void Cancel()
        {
            State.OnCancel();
        }

        public void Enable()
        {
            State = Idle;

        }

        public void Disable()
        {
            // Camera slide inertia and the selection rectangle are stopped first, so neither keeps
            // running while input is ignored.
            GameCamera.StopSlideInertion();
            SelectionRect.Hide();
            State = Ignoring;
        }

        private bool IsPointerOverUIObject()
        {
            return EventSystem.current.IsPointerOverGameObject();
        }

        public IUnit GetTouchedUnit(Vector2 viewportPoint, Layers layer)
        {
            RaycastHit hit = new RaycastHit();
            int layerMask = 1 << (int) layer;
            Ray ray = GameCamera.MainCamera.ViewportPointToRay(viewportPoint);
            bool got = Physics.SphereCast(ray, 0.8f, out hit, RayCastDistance, layerMask);
            IUnit unit = null;
            if (got) {
                InputHealthCollider healthCollider = hit.collider.gameObject.GetComponent<InputHealthCollider>();
                // A hit on an InputHealthCollider is not used directly. A second cast from the
                // ground point back toward the camera looks for a unit body with an InputCollider
                // at that spot.
                if (healthCollider != null) {
                    Vector3 groundPoint = GetGroundHitPoint(ray);
                    unit = GetTouchedUnitBehind(viewportPoint, groundPoint, layer);
                }
                else {
                    InputCollider input = hit.collider.gameObject.GetComponent<InputCollider>();
                    if (input != null) {
                        unit = input.Unit;
                    }
                }
            }

            return unit;
        }

        private IUnit GetTouchedUnitBehind(Vector2 viewportPoint, Vector3 groundPoint, Layers layer)
        {
            RaycastHit hit = new RaycastHit();
            int layerMask = 1 << (int) layer;
            // A Vector2 viewport point converts with z = 0, so this gives the camera's own
            // position, and the ray runs from the ground up toward the camera.
            Vector3 pointPosition = GameCamera.MainCamera.ViewportToWorldPoint(viewportPoint);
            Vector3 shortPosition = groundPoint;
            Vector3 direction = (pointPosition - groundPoint).normalized;
            Ray ray = new Ray(shortPosition, direction);
            bool got = Physics.SphereCast(ray, 0.8f, out hit, RayCastDistance, layerMask);
            IUnit unit = null;
            if (got) {
                InputCollider input = hit.collider.gameObject.GetComponent<InputCollider>();
                if (input != null) {
                    unit = input.Unit;
                }
            }

            return unit;
        }

        /// <summary>
        /// Returns the unit of the first InputHealthCollider hit on the layer, or null when the hit
        /// collider has none.
        /// </summary>
        private IUnit GetUnitWithHealthUnderCursor(Vector2 viewportPoint, Layers layer)
        {
            RaycastHit hit = new RaycastHit();
            int layerMask = 1 << (int) layer;
            Ray ray = GameCamera.MainCamera.ViewportPointToRay(viewportPoint);
            bool got = Physics.SphereCast(ray, 0.8f, out hit, RayCastDistance, layerMask);
            IUnit unit = null;
            if (got) {
                InputHealthCollider healthCollider = hit.collider.gameObject.GetComponent<InputHealthCollider>();
                if (healthCollider != null) {
                    unit = healthCollider.Unit;
                }
            }

            return unit;
        }

        private static Vector3 GetGroundHitPoint(Ray ray)
        {
            RaycastHit hit;
            int groundLayer = 9;
            int layerMask = 1 << groundLayer;
            // The hit result is not checked. On a miss the out hit is a default RaycastHit, so the
            // returned point is Vector3.zero.
            Physics.Raycast(ray, out hit, RayCastDistance, layerMask);

            return hit.point;
        }

        private Vector2 GetViewportPoint(Vector3 worldPosition)
        {
            var correctWorldPosition = GameCamera.MainCamera.WorldToViewportPoint(worldPosition);
            // Clamping keeps drag ends inside the view when a ground point projects outside it;
            // for example, x = 1.3 becomes 1.
            correctWorldPosition.x = Mathf.Clamp01(correctWorldPosition.x);
            correctWorldPosition.y = Mathf.Clamp01(correctWorldPosition.y);

            return correctWorldPosition;
        }

        private static IClickSelect GetClickSelectObject(Ray ray)
        {
            int layerMask = (1 << 16) | (1 << 17) | (1 << 23);
            RaycastHit hit;
            IClickSelect clickSelect = null;
            // Only layers 16, 17 and 23 are tested. A collider without an InputCollider, or whose
            // Clickable is not an IClickSelect, yields null.
            if (Physics.SphereCast(ray, 0.8f, out hit, RayCastDistance, layerMask)) {
                var input = hit.collider.gameObject.GetComponent<InputCollider>();
                if (input != null) {
                    clickSelect = input.Clickable as IClickSelect;
                }
            }

            return clickSelect;
        }
    }
}
