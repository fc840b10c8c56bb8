/*
 * Turns an object toward a followed unit's aim point through a Rotator without moving it. Follow
 * sets the target. Move and Stop clear it, after which LateUpdate stops turning. Each LateUpdate
 * compares the Rotator's moving state with the stored flag and raises OnMoveStart or OnMoveStop
 * only when it changes. MoverLookAtAgent registers with the object's IMoverSystem instead of the
 * behaviour components.
 */
using System;
using UnityEngine;
using Mars.UnitBehaviour;
using Evtebex.Utils;

namespace Mars
{
  public class MoverLookAt : MonoBehaviour, IMover
  {
    public bool FreezeRotationX;
    public bool FreezeRotationY;
    public bool FreezeRotationZ;
    public float RotationSpeed = 25;
    public Vector3 MinAngles = new Vector3(-360, -360, -360);
    public Vector3 MaxAngles = new Vector3(360, 360, 360);

    private IUnit Target;
    private bool FIsMoving;
    private Rotator Rotator;

    public event Action OnMoveStop = () => { };
    public event Action OnMoveStart = () => { };
    public event Action<Vector3> PushStarted = direction => { };
    public event Action PushStopped = () => { };
    public event Action HasStuck = () => { };

    private void Awake()
    {
      // The Rotator takes the inspector values once. Later field changes do not reach it.
      Rotator = new Rotator(transform, RotationSpeed, FreezeRotationX, FreezeRotationY, FreezeRotationZ, MinAngles, MaxAngles);
      SetMover();
    }

    protected virtual void SetMover()
    {
      var behaviourComponents = gameObject.GetComponentAs<IBehaviourComponents>();
      behaviourComponents.SetMover(this);
    }

    public virtual bool IsMoving
    {
      get { return FIsMoving; }
    }

    /// <summary>
    /// The position is ignored. A move order only drops the look target.
    /// </summary>
    public void Move(Vector3 position)
    {
      Target = null;
    }

    public void Follow(IUnit target)
    {
      Target = target;
    }

    public void Stop()
    {
      Target = null;
    }

    private void LateUpdate()
    {
      if(Target != null)
      {
        Rotator.LookAt(Target.GetDefaultAimPoint());
        var isMoving = Rotator.IsMoving;

        // Events fire on transitions only, not on every moving frame.
        if(!FIsMoving && isMoving)
        {
          FIsMoving = true;
          OnMoveStart();
        }

        if(FIsMoving && !isMoving)
        {
          FIsMoving = false;
          OnMoveStop();
        }
      }
    }
  }

  public class MoverLookAtAgent : MoverLookAt, IMover
  {
    /// <summary>
    /// Adds itself without Subscribe, so its push and stuck events are not relayed.
    /// </summary>
    protected override void SetMover()
    {
      var agents = gameObject.GetComponentAs<IMoverSystem>();
      agents.AddMover(this);
    }
  }
}
