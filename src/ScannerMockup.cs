/*
 * An IScanner and ILoadBalanced whose every query answers false or null and whose Execute does
 * nothing, so a unit given it never finds a target.
 */
namespace Mars
{
	public class ScannerMockup : Evtebex.Utils.ILoadBalanced, IScanner
	{
		public IUnit GetRandomTargetInAttackRange()
		{
			return null;
		}

		public IUnit GetRandomTargetInAggroRange()
		{
			return null;
		}

		public bool IsTargetInAggroRange(IUnit target)
		{
			return false;
		}

		public bool IsTargetInAttackRange(IUnit target)
		{
			return false;
		}

		/// <summary>
		/// Public here, whereas Scanner implements IsReachable explicitly.
		/// </summary>
		public bool IsReachable(UnityEngine.Vector3 position, float sqrDistance)
		{
			return false;
		}

		public bool IsTargetInAimRange(IUnit target)
		{
			return false;
		}

		public void Execute()
		{
		}

		public IUnit GetPotentiallyAliveTargetInAggroRange()
		{
			return null;
		}

		public IUnit GetPotentiallyAliveTargetInAttackRange()
		{
			return null;
		}
	}
}
