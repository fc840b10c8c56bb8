/*
 * Declares a load-balanced scanner that picks random or potentially alive targets within aggro or
 * attack range and tests a unit against aim, aggro and attack ranges.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	public interface IScanner: ILoadBalanced
	{
		IUnit GetRandomTargetInAggroRange();

		IUnit GetRandomTargetInAttackRange();

		IUnit GetPotentiallyAliveTargetInAggroRange();

		IUnit GetPotentiallyAliveTargetInAttackRange();

		bool IsTargetInAimRange(IUnit target);

		bool IsTargetInAggroRange(IUnit target);

		bool IsTargetInAttackRange(IUnit target);

		/// <summary>
		/// Takes a squared distance, and is itself marked Obsolete.
		/// </summary>
		[System.Obsolete]
		bool IsReachable(Vector3 position, float sqrDistance);
	}
}
