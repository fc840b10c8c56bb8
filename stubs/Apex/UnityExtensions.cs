// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using System.Collections.Generic;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex
{
	/// <summary>
	/// Helpers on Unity types and lists.
	/// </summary>
	public static class UnityExtensions
	{
		/// <summary>
		/// True when the two points are no farther apart than allowedDifference.
		/// </summary>
		public static bool Approximately(Vector3 a, Vector3 b, float allowedDifference)
		{
			return (a - b).sqrMagnitude <= allowedDifference * allowedDifference;
		}

		/// <summary>
		/// The first component of the object that is a T (a class or an interface), or null. With
		/// searchParent the parents are searched as well.
		/// </summary>
		public static T As<T>(this GameObject go, bool searchParent = false) where T : class
		{
			if (go == null)
			{
				return null;
			}

			var result = go.GetComponent<T>();
			if (IsMissing(result) && searchParent)
			{
				result = go.GetComponentInParent<T>();
			}

			return IsMissing(result) ? null : result;
		}

		/// <summary>
		/// The first component of the component's object that is a T, or null.
		/// </summary>
		public static T As<T>(this Component component, bool searchParent = false) where T : class
		{
			if (component == null)
			{
				return null;
			}

			return component.gameObject.As<T>(searchParent);
		}

		/// <summary>
		/// The vector with the given axis set to value; Axis.None leaves it as it is.
		/// </summary>
		public static Vector3 AdjustAxis(this Vector3 vector, float value, Axis axis)
		{
			switch (axis)
			{
				case Axis.X:
				{
					vector.x = value;
					break;
				}

				case Axis.Y:
				{
					vector.y = value;
					break;
				}

				case Axis.Z:
				{
					vector.z = value;
					break;
				}
			}

			return vector;
		}

		/// <summary>
		/// Logs a warning when the component's object holds more than one component of its type.
		/// </summary>
		public static void WarnIfMultipleInstances(this MonoBehaviour component)
		{
			var type = component.GetType();
			var count = 0;
			foreach (var other in component.GetComponents<MonoBehaviour>())
			{
				if (other != null && other.GetType() == type)
				{
					count++;
				}
			}

			if (count > 1)
			{
				Debug.LogWarning(string.Format("GameObject '{0}' has more than one {1}; only one is expected.", component.gameObject.name, type.Name));
			}
		}

		/// <summary>
		/// Adds the item unless the list already holds it; true when it was added.
		/// </summary>
		public static bool AddUnique<T>(this IList<T> list, T item)
		{
			if (list.Contains(item))
			{
				return false;
			}

			list.Add(item);
			return true;
		}

		private static bool IsMissing<T>(T value) where T : class
		{
			// A destroyed engine object compares equal to null only through UnityEngine.Object's operator.
			var obj = value as Object;
			return value == null || (obj is Object && obj == null);
		}
	}
}
