using Evtebex.Async;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// A point of the scene that the player captures by bringing a living unit he commands (a
	/// selectable one, not a building) within Radius of it. It is captured once and stays
	/// captured.
	/// </summary>
	public class CaptureRadar : MonoBehaviour
	{
		public float Radius = 5f;

		IUnitRepository UnitRepository;
		Deferred Captured = new Deferred();
		bool IsCaptured;

		void Awake()
		{
			UnitRepository = CompositionRoot.GetUnitRepository();
		}

		void Update()
		{
			if (IsCaptured)
			{
				return;
			}

			// Neutral units (captives) do not capture, only the player's own ones.
			foreach (var unit in UnitRepository.AllUnits)
			{
				if ((unit.Fraction & Fractions.Player) != 0 && unit.IsSelectable && !unit.IsNullOrNotAlive() &&
					Measure.IsReachable(unit.GroundPosition, transform.position, Radius * Radius))
				{
					IsCaptured = true;
					Captured.Resolve();
					return;
				}
			}
		}

		public IPromise WaitForCapture()
		{
			return Captured.Promise();
		}
	}
}
