using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Sends a unit that has not got through on its first way on toward another point.
	/// </summary>
	public class UnitStuckRouter : MonoBehaviour
	{
		IUnit Unit;

		void Awake()
		{
			Unit = gameObject.GetComponentAs<IUnit>();
		}

		/// <summary>
		/// A unit that died in the meantime is left alone.
		/// </summary>
		public void Move(Vector3 position)
		{
			if (Unit.IsNullOrNotAlive())
			{
				return;
			}
			Unit.AggressiveMove(position);
		}
	}
}
