/*
 * Tracks which opposing units lie within a unit's aggro and attack radii, and picks targets from
 * those units. Each Execute clears both lists and refills them from the repository's enemies or
 * humans, chosen by the unit's Fraction. The random pickers then draw from those lists and drop
 * entries that are no longer valid as they go. Range checks compare squared distances between
 * ground positions. The scanner is added to the detector load balancer while enabled and removed
 * when disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Evtebex.Utils;

namespace Mars
{
	public class Scanner : MonoBehaviour, ILoadBalanced, IScanner
	{
		/// <summary>
		/// Margin subtracted from the attack radius to get the aim radius.
		/// </summary>
		const float AimDelta = 1;
		IUnit Unit;
		GameProperties.AggroRadius AggroRadius;
		GameProperties.AttackRadius AttackRadius;

		ILoadBalancer Balancer;
		LinkedListNode<ILoadBalanced> BalancedNode;
		IUnitRepository UnitRepository;
		/// <summary>
		/// Shared empty list, returned when the unit's Fraction is neither Player nor Enemy.
		/// </summary>
		List<IUnit> NULLTargets = new List<IUnit>();
		List<IUnit> AggroRangeTargets = new List<IUnit>();
		List<IUnit> AttackRangeTargets = new List<IUnit>();
		
		bool IScanner.IsReachable(Vector3 position, float sqrDistance)
		{
			// The y component of the given position is dropped before it is compared with
			// Unit.GroundPosition.
			var unitPosition = new Vector3(position.x, 0, position.z);
			var distance = unitPosition - Unit.GroundPosition;
			// Comparing squared lengths avoids a square root; callers pass the radius already
			// squared.
			bool ret = distance.sqrMagnitude <= sqrDistance;
			
			return ret;
		}

		void Awake()
		{
			Balancer = CompositionRoot.GetDetectorBalancer();
			UnitRepository = CompositionRoot.GetUnitRepository();
			
			Unit = gameObject.GetComponentAs<IUnit>();
			AggroRadius = Unit.Properties.Get<GameProperties.AggroRadius>();
			AttackRadius = Unit.Properties.Get<GameProperties.AttackRadius>();

			UnitComponents.Set(this);
		}

		void OnEnable()
		{
			// The returned node is kept so OnDisable can remove exactly this entry.
			BalancedNode = Balancer.Add(this);
		}

		void OnDisable()
		{
			Balancer.Remove(BalancedNode);
		}

		public bool IsTargetInAggroRange(IUnit target)
		{
			if (target.IsNullOrNotAlive())
			{
				return false;
			}

			var sqrDistance = (float)AggroRadius * (float)AggroRadius;
			bool ret = IsTargetReachable(target, sqrDistance);

			return ret;
		}

		public bool IsTargetInAttackRange(IUnit target)
		{
			if (target.IsNullOrNotAlive())
			{
				return false;
			}

			var sqrDistance = (float)AttackRadius * (float)AttackRadius;
			bool ret = IsTargetReachable(target, sqrDistance);

			return ret;
		}

		public bool IsTargetInAimRange(IUnit target)
		{
			if (target.IsNullOrNotAlive())
			{
				return false;
			}

			// Aim range is the attack radius minus AimDelta: a radius of 10 becomes 9, squared to
			// 81, so aiming needs the target a little closer than attacking does.
			var distance = (float)AttackRadius - AimDelta;
			var sqrDistance = distance * distance;
			bool ret = IsTargetReachable(target, sqrDistance);

			return ret;
		}

		public IUnit GetRandomTargetInAttackRange()
		{
			var sqrDistance = (float)AttackRadius * (float)AttackRadius;
			var ret = GetRandomTarget(AttackRangeTargets, sqrDistance);

			
			return ret;
		}

		public IUnit GetRandomTargetInAggroRange()
		{
			var sqrDistance = (float)AggroRadius * (float)AggroRadius;
			var ret = GetRandomTarget(AggroRangeTargets, sqrDistance);

			return ret;
		}
		
		public IUnit GetPotentiallyAliveTargetInAggroRange()
		{
			var sqrDistance = (float)AggroRadius * (float)AggroRadius;
			var ret = GetPotentiallyAliveTarget(AggroRangeTargets, sqrDistance);
			
			return ret;
		}

		public IUnit GetPotentiallyAliveTargetInAttackRange()
		{
			var sqrDistance = (float)AttackRadius * (float)AttackRadius;
			var ret = GetPotentiallyAliveTarget(AttackRangeTargets, sqrDistance);
			
			return ret;
		}

		public void Execute()
		{
			RefreshTargets();
		}

		protected virtual bool IsTargetReachable(IUnit target, float sqrDistance)
		{
			var distance = target.GroundPosition - Unit.GroundPosition;
			bool ret = distance.sqrMagnitude <= sqrDistance;
			
			return ret;
		}
		
		void RefreshTargets()
		{
			// Both lists start empty on each pass, and a target within both radii goes into both
			// lists.
			AggroRangeTargets.Clear();
			AttackRangeTargets.Clear();

			var targets = GetTargets();
			for (int i = 0; i < targets.Count; i++)
			{
				var target = targets[i];
				if (IsTargetInAggroRange(target))
				{
					AggroRangeTargets.Add(target);
				}

				if (IsTargetInAttackRange(target))
				{
					AttackRangeTargets.Add(target);
				}
			}
		}

		IUnit GetRandomTarget(List<IUnit> list, float sqrDistance)
		{
			while (list.Count > 0)
			{
				var index = Random.Range(0, list.Count);
				var target = list[index];
				// An entry is dropped when it is missing or dead, when it has left the radius
				// since the last refresh, or when its MovementArea shares no bit with the unit's
				// WeaponArea. Removal changes the cached list itself, so later calls before the
				// next refresh see fewer entries, and an emptied list gives null.
				if (target.IsNullOrNotAlive() || !IsTargetReachable(target, sqrDistance) || (Unit.WeaponArea & target.MovementArea) == LocationArea.None)
				{
					list.RemoveAt(index);
				}
				else
				{
					return target;
				}
			}

			return null;
		}
		
		IUnit GetPotentiallyAliveTarget(List<IUnit> list, float sqrDistance)
		{
			// Counts draws that hit a doomed target; once that count reaches the number of entries
			// left, the loop gives up and returns null.
			var deadCount = 0;
			while (list.Count > deadCount)
			{
				var index = Random.Range(0, list.Count);
				var target = list[index];
				if (target.IsNullOrNotAlive() || !IsTargetReachable(target, sqrDistance) || (Unit.WeaponArea & target.MovementArea) == LocationArea.None)
				{
					list.RemoveAt(index);
				}
				else if (target.Health < target.DeferredDamage)
				{
					deadCount++;
				}
				else
				{
					return target;
				}
			}

			return null;
		}
		
		IList<IUnit> GetTargets()
		{
			IList<IUnit> ret = NULLTargets;
			// Player units scan enemies and Enemy units scan humans; any other fraction gets the
			// empty list and never finds targets.
			switch (Unit.Fraction)
			{
				case Fractions.Player:
					ret = UnitRepository.AllEnemies;
					break;

				case Fractions.Enemy:
					ret = UnitRepository.AllHumans;
					break;
			}

			return ret;
		}
	}
}
