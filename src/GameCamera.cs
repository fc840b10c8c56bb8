/*
 * Pans and zooms a camera rig over a 200 by 200 ground area centred on the origin. The component's
 * own transform is a root that slides over the ground, and MainCamera is its child: it is placed
 * along a fixed zoom direction and turned each frame to look at the root. Every pan path (Move,
 * MoveTo, MoveTowards, the move tween, slide inertia and unit following) ends in
 * SetCameraPosition, which clamps the root so the viewport edges stay over the ground. Each frame
 * Update decays the smoothed slide delta, eases the zoom and snaps to a followed unit.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
    public class GameCamera : MonoBehaviour, IGameCamera
    {
        private const float SlideSensitivity = 40f;     //Sensitivity for slide
        private const float SlideInertiaDuration = 0.5f;    //Inertia time after slide

        private const float MaxZoom = 45f;      //How far we can zoom
        private const float ZoomSensitivity = 5f;   //How far camera jumps after wheel scrolled
        private const float ZoomInertia = 0.1f;     //Speed of camera move to zoom position
        private const float ZoomOverheadInertia = 0.3f; //Speed of camera movement after zoom limiter

        private const float GroundWidth = 200f; //World X size
        private const float GroundHeight = 200f;    //World Z size

        private Vector3 CameraPosition;         //Real camera position
        private Vector3 ZoomCameraDirection;    //Direction to the point where camera looks
        private Vector3 DefaultCameraPosition;  //Camera local position before zoom

        /// <summary>
        /// Smoothed recent pan delta: Move pulls it toward each new delta and Update decays it
        /// toward zero, so StartSlideInertion starts from a recent speed, not a single frame's.
        /// </summary>
        private Vector2 AvarageSlideDelta;      //Slide sensetivity smoother
        private Tween<Vector2> SlideDamping;    //Tween for smooth slide stop
        
        private IUnit Target;               //Which unit must be followed
        /// <summary>
        /// Offset along ZoomCameraDirection from DefaultCameraPosition; values above MaxZoom or
        /// below 0 are accepted but pulled back by UpdateCameraZoom.
        /// </summary>
        private float ZoomDistance;         //Zoom percent
        private Transform Transform;        //Camera move root Transform
        
        /// <summary>
        /// Must be set before Start runs, since Start reads its transform.
        /// </summary>
        public Camera MainCamera { get; set; }

        void Awake()
        {
            Transform = transform;
            
            SlideDamping = new Tween<Vector2>();
            SlideDamping.SetDuration(SlideInertiaDuration);
            SlideDamping.OnExecute(delta =>
            {
                Move(delta);
            });
        }

        private void Start()
        {
            // Unit vector from the camera toward a point 10 local units along the root's negative
            // Z; a positive ZoomDistance moves the camera along it.
            ZoomCameraDirection = (Transform.TransformPoint(new Vector3(0, 0, -10)) - MainCamera.transform.position).normalized;
            DefaultCameraPosition = MainCamera.transform.localPosition;

            // Mathf.Sign returns 1 for zero, so this call starts ZoomDistance at ZoomSensitivity,
            // 5.
            ZoomBy(0);
        }

        void Update()
        {
            // Decays at deltaTime per frame, slower than the 5 times deltaTime pull in Move, so
            // the average lingers briefly after input stops.
            AvarageSlideDelta = Vector2.Lerp(AvarageSlideDelta, Vector3.zero, Time.deltaTime);
            UpdateCameraZoom();
            
            //Check if we have target to follow
            if (Target != null)
            {
                // Snaps the root to the unit's ground position every frame until StopFollow clears
                // the target.
                MoveTo(Target.GroundPosition);
            }
        }

        public void Enable()
        {
            MainCamera.gameObject.SetActive(true);
        }

        public void Disable()
        {
            MainCamera.gameObject.SetActive(false);
        }

        public void Move(Vector2 delta)
        {
            AvarageSlideDelta = Vector2.Lerp(AvarageSlideDelta, delta, Time.deltaTime * 5f);

            // Delta maps to the x/z ground axes scaled by 40; for example (0.01, 0.02) moves the
            // root by (0.4, 0, 0.8) before clamping.
            Vector3 newRootPosition = Transform.position + new Vector3(delta.x, 0, delta.y) * SlideSensitivity;
            SetCameraPosition(newRootPosition);
        }

        public void MoveTo(Vector3 worldPosition)
        {
            Vector3 newRootPosition = new Vector3(worldPosition.x, 0, worldPosition.z);
            SetCameraPosition(newRootPosition);
        }

        public void MoveTowards(Vector3 worldPosition, float maxDelta)
        {
            Vector3 newRootPosition = new Vector3(worldPosition.x, 0, worldPosition.z);
            Vector3 position = Vector3.MoveTowards(Transform.position, newRootPosition, 
                maxDelta * Time.deltaTime);
            SetCameraPosition(position);
        }

        public IPromise AnimatedMoveTo(Vector3 point, float duration)
        {
            Deferred deferred = new Deferred();
            
            var tween = new Tween<Vector3>();
            tween.SetDuration(duration);
            tween.SetTimeScaleIndependent(true);
            tween.SetStartValue(Transform.position);
            tween.SetEndValue(new Vector3(point.x, Transform.position.y, point.z));
            tween.SetEasing(TweenEasingFunctions.EaseInOutSine);
            // Each tween value goes through MoveTo, so its y is dropped and every step is clamped.
            tween.OnExecute(position =>
            {
                MoveTo(position);
            });
            
            tween.OnCompleted(t =>
            {
                deferred.Resolve();
            });
            
            tween.Play();
            return deferred.Promise();
        }

        public IPromise AnimatedZoomTo(float value, float duration)
        {
            Deferred deferred = new Deferred();
            
            var tween = new Tween<float>();
            tween.SetDuration(duration);
            tween.SetTimeScaleIndependent(true);
            tween.SetStartValue(ZoomDistance);
            tween.SetEndValue(value);
            tween.OnExecute(zoom =>
            {
                // Only the target distance changes; UpdateCameraZoom still eases the camera toward
                // it and springs values outside 0..MaxZoom back.
                ZoomDistance = zoom;
            });

            tween.OnCompleted(t =>
            {
                deferred.Resolve();
            });
            
            tween.Play();
            return deferred.Promise();
        }

        public void StartSlideInertion()
        {
            // Slides from the smoothed delta down to zero over SlideInertiaDuration, calling Move
            // each step so the pan slows to a stop.
            SlideDamping.SetStartValue(AvarageSlideDelta);
            SlideDamping.SetEndValue(Vector2.zero);
            SlideDamping.Play();
        }

        public void StopSlideInertion()
        {
            SlideDamping.Stop();
        }

        public void SetZoom(float zoom)
        {
            ZoomDistance = zoom;
        }
        
        public void ZoomBy(float delta)
        {
            // Only the direction of delta counts: any positive or zero delta adds 5 and any
            // negative one subtracts 5.
            float sign = Mathf.Sign(delta);
            ZoomDistance += sign * ZoomSensitivity;
        }

        public void FollowUnit(IUnit unit)
        {
            Target = unit;
        }

        public void StopFollow()
        {
            Target = null;
        }

        private void SetCameraPosition(Vector3 position)
        {
            Transform.position = position;
            ClampRootPosition();
        }
        
        private void UpdateCameraZoom()
        {
            // Soft limit: each frame removes 30% of the overshoot, so 55 becomes 52, then 49.9.
            if (ZoomDistance > MaxZoom)
            {
                ZoomDistance = Mathf.Lerp(ZoomDistance, MaxZoom, ZoomOverheadInertia);
            }

            if (ZoomDistance < 0)
            {
                ZoomDistance = Mathf.Lerp(ZoomDistance, 0, ZoomOverheadInertia);
            }

            CameraPosition = DefaultCameraPosition + ZoomCameraDirection * ZoomDistance;
            
            // The camera covers 10% of the remaining gap to CameraPosition per frame, which eases
            // the zoom; LookAt keeps it aimed at the root.
            Vector3 cameraChildVector = Vector3.Lerp(MainCamera.transform.localPosition, CameraPosition, ZoomInertia);
            MainCamera.transform.localPosition = cameraChildVector;
            MainCamera.transform.LookAt(Transform);
            // Zooming changes how much ground the view covers, so the root is clamped again.
            ClampRootPosition();
        }

        private void ClampRootPosition()
        {
            Vector3 position = Transform.position;
            // Ground is the y = 0 plane; rays through the middle of each viewport edge find where
            // that edge meets it.
            Plane Ground = new Plane(Vector3.up, Vector3.zero);
            float distance;
            Vector2 leftBorder = new Vector2(0, 0.5f);
            Ray leftRay = MainCamera.ViewportPointToRay(leftBorder);
            // A ray that misses the plane leaves that side unclamped.
            if (Ground.Raycast(leftRay, out distance))
            {
                var leftPoint = leftRay.GetPoint(distance);
                // The root-to-edge offset is kept so the edge lands on the border: root x -80 with
                // the left edge at -110 gives offset 30 and a new x of -70.
                float offsetLeft = Transform.position.x - leftPoint.x;
                if (leftPoint.x < -GroundWidth / 2)
                    position.x = -GroundWidth / 2 + offsetLeft;
            }

            Vector2 rightBorder = new Vector2(1, 0.5f);
            Ray rightRay = MainCamera.ViewportPointToRay(rightBorder);
            if (Ground.Raycast(rightRay, out distance))
            {
                var rightPoint = rightRay.GetPoint(distance);
                float offsetRight = Transform.position.x - rightPoint.x;
                // If the view is wider than the ground, both sides trigger and this later
                // right-side value wins.
                if (rightPoint.x > GroundWidth / 2)
                    position.x = GroundWidth / 2 + offsetRight;
            }

            Vector2 topMax = new Vector2(0.5f, 1);
            Ray topRay = MainCamera.ViewportPointToRay(topMax);
            if (Ground.Raycast(topRay, out distance))
            {
                var topPoint = topRay.GetPoint(distance);
                float offsetTop = Transform.position.z - topPoint.z;
                if (topPoint.z > GroundHeight / 2)
                    position.z = GroundHeight / 2 + offsetTop;
            }

            Vector2 bottomMax = new Vector2(0.5f, 0);
            Ray bottomRay = MainCamera.ViewportPointToRay(bottomMax);
            if (Ground.Raycast(bottomRay, out distance))
            {
                var bottomPoint = bottomRay.GetPoint(distance);
                float offsetBottom = Transform.position.z - bottomPoint.z;
                if (bottomPoint.z < -GroundHeight / 2)
                    position.z = -GroundHeight / 2 + offsetBottom;
            }

            Transform.position = position;
        }
    }
}
