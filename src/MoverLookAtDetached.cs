/*
 * Turns an object toward a followed unit's aim point through a Rotator, or back to forward when
 * there is no target. It only turns while the owning unit is alive. Awake registers it with the
 * object's IMoverSystem if one exists, and otherwise as the behaviour components' mover. IsMoving
 * mirrors the Rotator's state after each Update, and no start or stop events are raised.
 */
using System;
using UnityEngine;
using Mars.UnitBehaviour;
using Evtebex.Utils;

namespace Mars
{
  public class MoverLookAtDetached : MonoBehaviour, IMover
  {
    public bool FreezeRotationX;
    public bool FreezeRotationY;
    public bool FreezeRotationZ;
    public float RotationSpeed = 25;
    public Vector3 MinAngles = new Vector3(-360, -360, -360);
    public Vector3 MaxAngles = new Vector3(360, 360, 360);

    private IUnit Target;
    private IUnit Unit;
    private bool FIsMoving;
    private Rotator Rotator;

    public event Action<Vector3> PushStarted = direction => { };
    public event Action PushStopped = () => { };
    public event Action HasStuck = () => { };

    public bool IsMoving
    {
      get { return FIsMoving; }
    }

    public void Move(Vector3 position)
    {
      Target = null;
    }

    public void Follow(IUnit target)
    {
      Target = target;
    }

    /// <summary>
    /// Stop keeps the current target, so turning continues.
    /// </summary>
    public void Stop()
    {

    }

    private void Awake()
    {
      Rotator = new Rotator(transform, RotationSpeed, FreezeRotationX, FreezeRotationY, FreezeRotationZ, MinAngles, MaxAngles);
      // Update reads Unit every frame, so the object needs an IUnit.
      Unit = gameObject.GetComponentAs<IUnit>();

      var agents = gameObject.GetComponentAs<IMoverSystem>();
      if(agents == null)
      {
        var components = gameObject.GetComponentAs<IBehaviourComponents>();
        components.SetMover(this);
      }
      else
      {
        agents.AddMover(this);
      }
    }

    private void Update()
    {
      // A dead unit stops turning, and IsMoving keeps its last value.
      if(Unit.IsDead()) { return; }

      if(Target != null)
      {
        Rotator.LookAt(Target.GetDefaultAimPoint());
        var isMoving = Rotator.IsMoving;

        if(!FIsMoving && isMoving)
        {
          FIsMoving = true;
        }

        if(FIsMoving && !isMoving)
        {
          FIsMoving = false;
        }
      }
      else
      {
        // With no target, the rotation is eased back to forward.
        Rotator.LookAtForward();
        var isMoving = Rotator.IsMoving;

        if(!FIsMoving && isMoving)
        {
          FIsMoving = true;
        }

        if(FIsMoving && !isMoving)
        {
          FIsMoving = false;
        }
      }
    }

    /// <summary>
    /// Sets the same target as Follow.
    /// </summary>
    public void WatchObsolete(IUnit target)
    {
      Target = target;
    }
  }

}
