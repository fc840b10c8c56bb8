using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    /// <summary>
    /// Turns a transform toward a point using angles relative to its parent, with per-axis freezes
    /// and min/max clamps. The parent is captured at construction; a transform without one (a
    /// unit taken from the pool) turns in world space.
    /// </summary>
    public class Rotator
    {
        private bool FIsMoving;

        private float RotationSpeed = 25f;
        private bool FreezeRotationX;
        private bool FreezeRotationY;
        private bool FreezeRotationZ;
        private Transform Transform;
        private Transform ParentTransfrom;
        private Vector3 MinAngles = new Vector3(-360, -360, -360);
        private Vector3 MaxAngles = new Vector3(360, 360, 360);

        public Rotator(Transform transform, float rotationSpeed)
        {
            Transform = transform;
            ParentTransfrom = Transform.parent;
            RotationSpeed = rotationSpeed;
        }

        public Rotator(Transform transform, float rotationSpeed, bool freezeRotationX, bool freezeRotationY, bool freezeRotationZ, Vector3 minAngles, Vector3 maxAngles)
        {
            Transform = transform;
            ParentTransfrom = Transform.parent;
            RotationSpeed = rotationSpeed;
            FreezeRotationX = freezeRotationX;
            FreezeRotationY = freezeRotationY;
            FreezeRotationZ = freezeRotationZ;
            MinAngles = minAngles;
            MaxAngles = maxAngles;
        }

        public static float CorrectAngleValue(float val)
        {
            // Unity gives euler angles in the range 0 to 360, which this maps to -180 to 180, e.g.
            // 270 becomes -90. Negative input keeps its sign: -270 stays -270.
            float currentAngle = val % 360f;
            if (currentAngle > 180f)
            {
                currentAngle -= 360f;
            }
            return currentAngle;
        }

        public bool IsMoving { get { return FIsMoving; } }

        public void LookAt(Vector3 point)
        {
            // Speed zero means snap straight to the clamped direction.
            if (RotationSpeed == 0)
            {
                Transform.LookAt(point);
                Transform.localEulerAngles = GetLocalEulerAngles(Transform.localEulerAngles);
                FIsMoving = false;
                return;
            }
            Quaternion currentRotation = Quaternion.LookRotation(point - Transform.position);
            // currentAngles holds the clamped goal angles; delta below measures how far this step
            // still is from them.
            var currentAngles = GetLocalEulerAngles(currentRotation);
            // The factor is deltaTime times speed. At speed 25 and 0.02 s, half the remaining turn
            // is covered in one frame.
            currentRotation = Quaternion.Lerp(Transform.rotation, currentRotation, Time.deltaTime * RotationSpeed);
            var newAngles = GetLocalEulerAngles(currentRotation);
            var delta = currentAngles - newAngles;
            // Signed per-axis differences are summed before taking the absolute value, so +4 and
            // -4 give 0.
            float summazierDelta = Mathf.Abs(delta.x + delta.y + delta.z);
            FIsMoving = summazierDelta > 5;
            Transform.localEulerAngles = newAngles;
        }

        public void LookAtForward()
        {
            var transformAngles = Transform.localEulerAngles;
            float x = CorrectAngleValue(transformAngles.x);
            float y = CorrectAngleValue(transformAngles.y);
            float z = CorrectAngleValue(transformAngles.z);
            var currentAngles = new Vector3(x, y, z);
            // The step is RotationSpeed degrees per call, not scaled by time. At 25, a 90 degree
            // yaw takes four calls.
            transformAngles = Vector3.MoveTowards(currentAngles, Vector3.zero, RotationSpeed);
            var delta = currentAngles - transformAngles;
            float summazierDelta = Mathf.Abs(delta.x + delta.y + delta.z);
            FIsMoving = summazierDelta > 5;
            Transform.localEulerAngles = transformAngles;
        }

        private Vector3 GetLocalEulerAngles(Quaternion rot)
        {
            // Converts to parent space, so the limits are relative to the parent rather than the
            // world.
            var localRot = ParentTransfrom == null ? rot : Quaternion.Inverse(ParentTransfrom.rotation) * rot;
            return GetLocalEulerAngles(localRot.eulerAngles);
        }

        private Vector3 GetLocalEulerAngles(Vector3 rot)
        {
            var angles = rot;
            // A frozen axis is set to 0, not held at its current angle.
            float x = FreezeRotationX ? 0 : CorrectAngleValue(angles.x);
            float y = FreezeRotationY ? 0 : CorrectAngleValue(angles.y);
            float z = FreezeRotationZ ? 0 : CorrectAngleValue(angles.z);
            // Clamping happens after normalising, so limits apply in the -180 to 180 range. The
            // default ±360 limits never clip.
            if (x > MaxAngles.x)
            {
                x = MaxAngles.x;
            }
            if (x < MinAngles.x)
            {
                x = MinAngles.x;
            }
            if (y > MaxAngles.y)
            {
                y = MaxAngles.y;
            }
            if (y < MinAngles.y)
            {
                y = MinAngles.y;
            }
            if (z > MaxAngles.z)
            {
                z = MaxAngles.z;
            }
            if (z < MinAngles.z)
            {
                z = MinAngles.z;
            }
            angles = new Vector3(x, y, z);
            return angles;
        }

    }
}
