using System;
using System.Collections.Generic;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// An area of the scene that reports every living unit of the tracked types within Radius of
	/// it. It scans on the detector balancer, so each scan comes a few frames after the last.
	/// </summary>
	public abstract class AbstractRadar : MonoBehaviour, IRadar
	{
		public float Radius = 10f;

		public event Action<IUnit> Detected = (unit) => { };

		protected abstract List<Units> TrackedUnits { get; }

		ILoadBalancer Balancer;
		LinkedListNode<ILoadBalanced> BalancedNode;
		IUnitRepository UnitRepository;

		protected virtual void Awake()
		{
			Balancer = CompositionRoot.GetDetectorBalancer();
			UnitRepository = CompositionRoot.GetUnitRepository();
		}

		protected virtual void OnEnable()
		{
			BalancedNode = Balancer.Add(this);
		}

		protected virtual void OnDisable()
		{
			Balancer.Remove(BalancedNode);
		}

		public void Execute()
		{
			var units = UnitRepository.FindAll(TrackedUnits);
			for (int i = 0; i < units.Count; i++)
			{
				var unit = units[i];
				if (!unit.IsNullOrNotAlive() && Measure.IsReachable(unit.GroundPosition, transform.position, Radius * Radius))
				{
					Detected(unit);
				}
			}
		}
	}
}
