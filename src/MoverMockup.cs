/*
 * Inert IMover. It reports no movement and inactive navigation, ignores every order, and never
 * raises its events, which have empty default handlers.
 */
using System;
using UnityEngine;
using Mars.UnitBehaviour;
using Evtebex.Utils;

namespace Mars
{
  public class MoverMockup : IMover
  {
    public event Action<Vector3> PushStarted = direction => { };
    public event Action PushStopped = () => { };
    public event Action HasStuck = () => { };

    public bool NavigationActive
    {
      get { return false; }
    }

    public bool IsMoving
    {
      get { return false; }
    }

    public void Awake()
    {
      
    }

    public void Move(Vector3 position)
    {
    }

    public void Follow(IUnit target)
    {
    }

    public void Stop()
    {
    }

    public void WatchObsolete(IUnit target)
    {
    }
  }

}
