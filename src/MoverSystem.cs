/*
 * Fans one IMover out to several movers on the same object. Awake registers the system as the
 * behaviour components' mover. Parts join through AddMover, and Move, Follow and Stop reach each
 * part in the order added. IsMoving is true while any part moves. Subscribe, allowed only after
 * AddMover, relays a part's push and stuck events through the system's own events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Mars.UnitBehaviour;
using Evtebex.Utils;

namespace Mars
{
  public class MoverSystem : MonoBehaviour, IMover, IMoverSystem
  {
    private List<IMover> MoverAgents = new List<IMover>();
    private bool FIsMoving;

    public event Action<Vector3> PushStarted = direction => { };
    public event Action PushStopped = () => { };
    public event Action HasStuck = () => { };

    public bool IsMoving
    {
      get
      {
        // With no parts this returns false.
        for(int i = 0; i < MoverAgents.Count; i++)
        {
          var mover = MoverAgents[i];
          if(mover.IsMoving) { return true; }
        }

        return false;
      }
    }

    public void AddMover(IMover mover)
    {
      // A duplicate is logged and dropped, so each part receives every order once.
      if(MoverAgents.Contains(mover))
      {
        Debug.LogError("Mover already exist");
        return;
      }

      MoverAgents.Add(mover);
    }

    public void Move(Vector3 position)
    {
      for(int i = 0; i < MoverAgents.Count; i++)
      {
        MoverAgents[i].Move(position);
      }
    }

    public void Follow(IUnit target)
    {
      for(int i = 0; i < MoverAgents.Count; i++)
      {
        MoverAgents[i].Follow(target);
      }
    }

    public void Stop()
    {
      for(int i = 0; i < MoverAgents.Count; i++)
      {
        MoverAgents[i].Stop();
      }
    }

    private void Awake()
    {
      var unit = gameObject.GetComponentAs<IUnit>();
      var behaviourComponents = gameObject.GetComponentAs<IBehaviourComponents>();
      behaviourComponents.SetMover(this);
    }

    private void OnMoveStopCheck()
    {
      if(FIsMoving && !IsMoving) { FIsMoving = false; }
    }

    private void OnMoveStartCheck()
    {
      if(!FIsMoving && IsMoving) { FIsMoving = true; }
    }

    public void Subscribe(IMover mover)
    {
      if(!MoverAgents.Contains(mover))
      {
        throw new Exception("Mover is not exists in collection");
      }

      // The lambdas read the system's events when raised, so handlers added to the system later
      // still get relayed events. Subscribing a part twice relays each event twice.
      mover.PushStarted += direction => PushStarted(direction);
      mover.PushStopped += () => PushStopped();
      mover.HasStuck += () => HasStuck();
    }
  }
}
