using UnityEngine;

namespace Mars
{
	/// <summary>
	/// An area of the scene that answers whether living units of a fraction are inside Radius of
	/// it.
	/// </summary>
	public class PresenceScanner : MonoBehaviour
	{
		public float Radius = 10f;

		IUnitRepository UnitRepository;

		void Awake()
		{
			UnitRepository = CompositionRoot.GetUnitRepository();
		}

		/// <summary>
		/// Fractions are flags, so Player | Enemy asks for a unit of either.
		/// </summary>
		public bool UnitWithFractionExists(Fractions fraction)
		{
			foreach (var unit in UnitRepository.AllUnits)
			{
				if ((unit.Fraction & fraction) != 0 && !unit.IsNullOrNotAlive() &&
					Measure.IsReachable(unit.GroundPosition, transform.position, Radius * Radius))
				{
					return true;
				}
			}
			return false;
		}
	}
}
