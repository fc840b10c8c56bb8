/*
 * Ground-path mover that registers with the object's IMoverSystem. Its Awake repeats the base
 * setup of properties and Navigation callbacks, but skips the timers, the UnitComponents entry and
 * the replan timer. It then adds itself to the mover system and forwards its push and stuck events
 * through it.
 */
using UnityEngine;
using Evtebex.Utils;
using Mars.GameProperties;

namespace Mars
{
  public class MoverGroundPathTank : MoverGroundPath
  {
    private IMoverSystem MoverSystem;
    private bool IsActive = true;

    public MoverGroundPathTank()
    {
    }

    public override void Awake()
    {
      if(Awaker.IsAwaked) { return; }

      MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
      AttackRadius = UnitProperties.Get<AttackRadius>(this);
      Navigation = gameObject.AddMissingComponent<Navigation>();
      Navigation.Init(MaxSpeed, BodyRadius, TurnSpeed, Mass, IgnoreAxis);

      Navigation.OnMovingStop = OnNavigationStop;
      Navigation.OnMovingStart = OnNavigationStart;
      Navigation.OnStucking = OnStuck;

      // The result is used without a null check, so the object needs an IMoverSystem. AddMover
      // must run before Subscribe, which throws for unknown movers.
      MoverSystem = gameObject.GetComponentAs<IMoverSystem>();
      MoverSystem.AddMover(this);
      MoverSystem.Subscribe(this);
    }
  }
}
