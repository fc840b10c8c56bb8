/*
 * Moves a ground unit along paths by handing orders to a Navigation component and checking the
 * transform each frame. Awake wires Navigation's start, stop and stuck callbacks, and sets a
 * two-second timer that re-sends the path when a followed target has moved. Update compares the
 * current position with the one stored last frame. While Navigation is active and has signalled a
 * stop, near-zero movement ends the move. While Navigation is inactive, any movement counts as an
 * outside push and raises PushStarted or PushStopped. LastPosition is written at the end of every
 * Update, so both checks measure one frame of travel.
 */
using System;
using Evtebex.Utils;
using UnityEngine;
using Apex.WorldGeometry;
using Mars.GameProperties;

namespace Mars
{
  public class MoverGroundPath : MonoBehaviour, IAwakable, IMover
  {
    /// <summary>
    /// These thresholds are squared distances per frame. A start needs over 1e-4 (0.01 units) and a
    /// stop needs under 1e-5 (about 0.0032 units), so small jitter between the two cannot flip the
    /// state back and forth.
    /// </summary>
    protected const float MoveStartSensibility = 0.0001f;
    protected const float MoveStopSensibility = 1E-05f;
    protected const float PushStartSensibility = 0.0001f;
    protected const float PushStopSensibility = 1E-05f;
    /// <summary>
    /// Once a push starts, it is held for at least this many seconds before it can be reported as
    /// stopped.
    /// </summary>
    private const float PushMinimumDuration = 0.500f;

    protected MoveSpeed MaxSpeed;
    protected AttackRadius AttackRadius;
    protected Navigation Navigation;
    protected IUnit FollowTarget;
    protected IUnit WatchTarget;
    protected Vector3 Destination;
    protected Vector3 LastPosition;
    protected Vector3 PushDirection;
    protected bool FIsMoving;
    protected bool IsPushing;
    private float PushStartTime;
    /// <summary>
    /// Counts frames since OnEnable; push detection starts only after it reaches 10.
    /// </summary>
    private int FramesAfterEnabled = 0;
    /// <summary>
    /// Set by Navigation's stop callback. Cleared by a new order or once the body has actually come
    /// to rest.
    /// </summary>
    protected bool StopDetection;
    public float Mass = 1f;
    public float BodyRadius = 0.5f;
    public float TurnSpeed = 5f;
    public Axis IgnoreAxis = Axis.Y;
    protected UpdateTimer ReplanTimer;
    public event Action PushStopped = () => { };
    public event Action<Vector3> PushStarted = direction => { };
    public event Action HasStuck = () => { };
    protected Awaker Awaker;
    private ITimers Timers;

    public MoverGroundPath()
    {
    }

    public virtual void Awake()
    {
      if (Awaker.IsAwaked) { return; }

      Timers = CompositionRoot.GetTimers();
      UnitComponents.Set(this);

      MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
      AttackRadius = UnitProperties.Get<AttackRadius>(this);
      Navigation = gameObject.AddMissingComponent<Navigation>();
      Navigation.Init(MaxSpeed, BodyRadius, TurnSpeed, Mass, IgnoreAxis);

      // Assignment replaces any callbacks Navigation held before, rather than adding to them.
      Navigation.OnMovingStop = OnNavigationStop;
      Navigation.OnMovingStart = OnNavigationStart;
      Navigation.OnStucking = OnStuck;

      ReplanTimer = new UpdateTimer(gameObject);
      // Re-paths a followed target every 2 seconds through Replan.
      ReplanTimer.SetRegular(2f, Replan);
    }

    private void OnEnable()
    {
      FramesAfterEnabled = 0;
    }

    public virtual bool IsMoving
    {
      get { return FIsMoving; }
    }

    public virtual void Follow(IUnit target)
    {
      if(target == null || target.IsDead()) { return; }

      IsPushing = false;
      StopDetection = false;
      FollowTarget = target;
      Destination = FollowTarget.GroundPosition;
      Navigation.Follow(FollowTarget);
    }

    public virtual void Move(Vector3 position)
    {
      // Repeating the current destination while already moving is ignored, so the path is not
      // restarted. Unity's Vector3 == compares approximately.
      if(Destination == position && IsMoving) { return; }

      // A new order drops any push state and any pending stop check from the previous order.
      IsPushing = false;
      StopDetection = false;
      FollowTarget = null;
      WatchTarget = null;
      Destination = position;
      Navigation.Move(Destination);
    }

    public virtual void OnNavigationStop()
    {
      // Only arms the stop check. FIsMoving stays true until DetectMoveStop sees the body settle.
      StopDetection = true;
    }

    public virtual void OnNavigationStart()
    {
      FIsMoving = true;
    }

    public void Stop()
    {
      FollowTarget = null;
      WatchTarget = null;
      Destination = transform.position;
      Navigation.Stop();
    }

    protected bool NavigationActive
    {
      get { return Navigation.IsActive; }
    }

    protected virtual void Update()
    {
      // Runs before LastPosition is overwritten, so it sees this frame's movement.
      DetectMoveStop();

      // Skips push detection for 10 frames after enabling, so the jump from a LastPosition stored
      // before disabling is not read as a push.
      if(FramesAfterEnabled < 10)
      {
        ++FramesAfterEnabled;
      }
      else
      {
        DetectPush();
      }

      // Must stay last so the next frame's checks measure exactly one frame of movement.
      LastPosition = transform.position;
    }

    protected void Replan()
    {
      if(FollowTarget == null) { return; }
      // Re-paths only when the target has moved away from the last issued destination and
      // Navigation is still running.
      if(Destination == FollowTarget.GroundPosition) { return; }

      if(NavigationActive)
      {
        Navigation.Move(FollowTarget.GroundPosition);
      }
    }

    protected virtual void DetectPush()
    {
      // Movement while Navigation is idle cannot come from pathing, so it is treated as a push.
      if(NavigationActive) { return; }

      var position = transform.position;
      var delta= position - LastPosition;
      var deltaSqrMagnitude = delta.sqrMagnitude;

      // Example: moving 0.02 units in a frame gives 0.0004, which is above 0.0001, so a push
      // starts. Its direction keeps only X and Z and is not normalized.
      if(deltaSqrMagnitude > PushStartSensibility && !IsPushing)
      {
        IsPushing = true;
        PushDirection = new Vector3(delta.x, 0f, delta.z);
        PushStartTime = Time.time;
        PushStarted(PushDirection);
      }
      else if(deltaSqrMagnitude < PushStopSensibility && IsPushing && PushStartTime + PushMinimumDuration < Time.time)
      {
        // Needs under 1e-5 of movement and more than 0.5 s since the start. A push that began at
        // t=3.0 can end only after t=3.5.
        IsPushing = false;
        PushStopped();
      }
    }

    protected virtual void DetectMoveStop()
    {
      if(!NavigationActive || !StopDetection) { return; }

      var position = transform.position;
      var deltaSqrMagnitude = (position - LastPosition).sqrMagnitude;

      // Less than about 0.0032 units of movement this frame counts as at rest.
      if(deltaSqrMagnitude < MoveStopSensibility)
      {
        // Deactivating Navigation also lets DetectPush run on later frames.
        Navigation.IsActive = false;
        StopDetection = false;
        FIsMoving = false;
      }
    }

    private void OnDestroy()
    {
    }

    protected void OnStuck()
    {
      HasStuck();
    }

    protected void EventOnMoveStop()
    {
      FIsMoving = false;
    }

    protected void EventOnMoveStart()
    {
      FIsMoving = true;
    }
  }

}
