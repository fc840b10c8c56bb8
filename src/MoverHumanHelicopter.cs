/*
 * Flies a unit at a fixed height of 8 toward a destination or a followed unit, building on
 * MoverAir. Each Update first runs MoveUpdate, which smooths velocity and moves the rigidbody, and
 * then tilts the body. It pitches forward in proportion to speed and banks when the target
 * direction lies near its left or right axis at close to full speed. When a watch target is set,
 * it turns to face it instead. Awake registers it as the object's watcher, so Watch supplies that
 * target.
 */
using UnityEngine;
using Mars.UnitBehaviour;
using Evtebex.Utils;

namespace Mars
{
  public class MoverHumanHelicopter : MoverAir, IWatcher
  {
    /// <summary>
    /// VelocityChange is the lerp rate for velocity. AngleX and AngleZ are the full-speed pitch and
    /// bank in degrees. SlowingDistance is the distance over which speed ramps down.
    /// </summary>
    private const float VelocityChange = 2f;
    private const float AngleX = 10f;
    private const float AngleZ = 20f;
    private const float SlowingDistance = 5f;
    private const float StuckSensibility = 0.001f;

    private Vector3 LastPosition;
    private Transform Transform;
    private Vector3 Velocity;
    private Vector3 TargetVelocity;
    private float CurrentSpeed;

    public MoverHumanHelicopter()
    {
    }

    void IWatcher.Stop()
    {
      WatchTarget = null;
    }

    public override void Awake()
    {
      base.Awake();

      var components = gameObject.GetComponentAs<IBehaviourComponents>();
      components.SetWatcher(this);

      Transform = transform;
      Velocity = Vector3.zero;
    }

    private void OnEnable()
    {
      // Enabling snaps the body to the flight height of 8 and keeps its X and Z.
      RootRigidbody.MovePosition(new Vector3(
        RootRigidbody.position.x,
        8f,
        RootRigidbody.position.z));
    }

    protected override void Update()
    {
      MoveUpdate();

      // The tilt branch runs and returns unless the unit is both pushing and at its destination.
      // Only then do PushUpdate and the LastPosition update run.
      if(!IsPushing || !IsDestinationReached)
      {
        // Both values are angles in degrees (0 to 180) between the travel direction and the right
        // and left axes. The smaller one tells which side the target lies on.
        float targetDirectionDot = Vector3.Angle(TargetVelocity, RootRigidbody.transform.right);
        float targetDirectionOppositeDot = Vector3.Angle(TargetVelocity, -RootRigidbody.transform.right);

        Vector3 angles = RootRigidbody.rotation.eulerAngles;
        angles = new Vector3(
          Rotator.CorrectAngleValue(angles.x),
          Rotator.CorrectAngleValue(angles.y),
          Rotator.CorrectAngleValue(angles.z));
        // Share of maximum speed, from 0 to 1. It scales the pitch and gates banking above 0.9.
        float currentFactor = CurrentSpeed / MaxSpeed;

        if(WatchTarget != null)
        {
          // Pitch eases toward AngleX times speed and roll toward zero, five times faster when
          // stopped. Then the body turns toward the watch target.
          RootRigidbody.MoveRotation(Quaternion.Euler(
            Vector3.Lerp(
              angles,
              new Vector3(AngleX * currentFactor, angles.y, 0f),
              Time.deltaTime * (IsMoving ? 1 : 5))));

          LookAt(WatchTarget.GetDefaultAimPoint());
        }
        else if(targetDirectionOppositeDot < targetDirectionDot && targetDirectionOppositeDot < 80f && currentFactor > 0.9f)
        {
          RootRigidbody.MoveRotation(Quaternion.Euler(
            Vector3.Lerp(angles,
              new Vector3(AngleX * currentFactor, angles.y, AngleZ),
              Time.deltaTime * 5f)));
        }
        else if(targetDirectionDot < targetDirectionOppositeDot && targetDirectionDot < 80f && currentFactor > 0.9f)
        {
          RootRigidbody.MoveRotation(Quaternion.Euler(
            Vector3.Lerp(angles,
              new Vector3(AngleX * currentFactor, angles.y, -AngleZ),
              Time.deltaTime * 5)));
        }
        else
        {
          RootRigidbody.MoveRotation(Quaternion.Euler(
            Vector3.Lerp(angles,
              new Vector3(AngleX * currentFactor, angles.y, 0f),
              Time.deltaTime * (IsMoving ? 1 : 5))));
        }

        return;
      }

      PushUpdate();
      LastPosition = RootRigidbody.position;
    }

    protected override void MoveUpdate()
    {
      // When following, the destination is re-read from the target every frame.
      if(FollowTarget != null)
      {
        MoveToPosition = FollowTarget.GroundPosition;
      }

      // Flattens to flight height, then clamps by ground, before direction and distance are
      // measured.
      MoveToPosition = new Vector3(MoveToPosition.x, 8f, MoveToPosition.z);
      MoveToPosition = ClampPointByGround(MoveToPosition);
      TargetVelocity = (MoveToPosition - RootRigidbody.position).normalized;
      float distanceToTarget = Vector3.Distance(RootRigidbody.position, MoveToPosition);
      float stopDetectionDistance = StopDetectionDistance;

      if(distanceToTarget > stopDetectionDistance)
      {
        // A Move destination that was already reached is not resumed, even if the body has since
        // drifted beyond the stop distance.
        if(FollowTarget == null && IsDestinationReached)
        {
          CurrentSpeed = 0f;
          Velocity = Vector3.zero;
          return;
        }

        EventOnMoveStart();

        var remainder = distanceToTarget - stopDetectionDistance;
        CurrentSpeed = MaxSpeed;

        // Example: MaxSpeed 10 and remainder 2 give 10*2/5 = 4 (factor 0.4, kept). Remainder 1
        // gives 2, factor 0.2, which is raised to the 0.3 floor, 3.
        if(remainder < SlowingDistance)
        {
          CurrentSpeed *= remainder / SlowingDistance;

          var factor = CurrentSpeed / MaxSpeed;
          if(factor < 0.3f)
          {
            CurrentSpeed = MaxSpeed * 0.3f;
          }
        }

        // Velocity eases toward a unit direction, so its length stays near 1 and CurrentSpeed sets
        // the actual step.
        Velocity = Vector3.Lerp(Velocity, TargetVelocity, Time.deltaTime * VelocityChange);
        Vector3 target = RootRigidbody.position + Velocity * CurrentSpeed * Time.deltaTime;
        target = ClampPointByGround(target);
        LookForward(target);

        // Height is forced back to 8 after ground clamping.
        RootRigidbody.MovePosition(new Vector3(target.x, 8f, target.z));
      }
      else
      {
        // Only Move orders latch reached. Following keeps tracking the target.
        if(FollowTarget == null && !IsDestinationReached)
        {
          IsDestinationReached = true;
        }

        CurrentSpeed = 0f;
        Velocity = Vector3.zero;
        EventOnMoveStop();
      }
    }

    private void LookForward(Vector3 forwardDirection)
    {
      var variance = forwardDirection - RootRigidbody.position;
      // LookRotation needs a nonzero direction, so a zero offset leaves the rotation as is.
      if(variance.magnitude == 0) { return; }

      Quaternion rotation = Quaternion.LookRotation(variance);
      RootRigidbody.MoveRotation(Quaternion.Lerp(RootRigidbody.rotation, rotation, Time.deltaTime * 3));
    }

    protected override void LookAt(Vector3 point)
    {
      Vector3 dir = point - Transform.position;
      if(dir.magnitude == 0f) { return; }

      Quaternion rotation = Quaternion.LookRotation(dir);
      // Blends from the transform's rotation at a rate of 3 per second.
      RootRigidbody.MoveRotation(Quaternion.Lerp(Transform.rotation, rotation, Time.deltaTime * 3));
      Debug.DrawLine(Transform.position, Transform.position + dir * AngleX);
    }

    public void Watch(IUnit target)
    {
      WatchTarget = target;
    }

    public void WatchToPosition(Vector3 position)
    {

    }

    public void WatchInDirection(Vector3 direction)
    {

    }

    /// <summary>
    /// Reports the transform's current rotation.
    /// </summary>
    public Quaternion Rotation
    {
      get { return transform.rotation; }
    }
  }
}
