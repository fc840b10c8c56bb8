using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Отметка на сцене, используется для задания позиций точкам, связанным со спавнерами и патрульными точками
	/// </summary>
	public class Pivot : MonoBehaviour
	{
		/// <summary>
		/// Registers this transform with the IPivotHolder found on this object or its nearest parent.
		/// </summary>
		private void Awake()
		{
			var holder = gameObject.GetComponentAs<IPivotHolder>();
			holder.AddPivot(transform);
		}
	}
}
