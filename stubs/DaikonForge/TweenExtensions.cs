// Stand-in for the DaikonForge tween library (DFTween): the extension methods that tween engine objects.
using System.Reflection;
using UnityEngine;

namespace DaikonForge.Tween
{
	/// <summary>
	/// Tweens bound to a component's transform or to a named member. Each comes from the pool,
	/// writes its value to the object every frame and stops quietly once the object is destroyed.
	/// Without a start value, Play starts from the object's current value.
	/// </summary>
	public static class TweenExtensions
	{
		public static Tween<Vector3> TweenPosition(this Component component, bool useLocalPosition = false)
		{
			var transform = component.transform;
			if (useLocalPosition)
				return Tween<Vector3>.Obtain().Bind(transform, () => transform.localPosition, value => transform.localPosition = value);
			return Tween<Vector3>.Obtain().Bind(transform, () => transform.position, value => transform.position = value);
		}

		/// <summary>Moves from the current position (read at Play) to endPosition.</summary>
		public static Tween<Vector3> TweenMoveTo(this Component component, Vector3 endPosition, bool useLocalPosition = false)
		{
			return component.TweenPosition(useLocalPosition).SetEndValue(endPosition);
		}

		/// <summary>Moves from startPosition to the position the object has now.</summary>
		public static Tween<Vector3> TweenMoveFrom(this Component component, Vector3 startPosition, bool useLocalPosition = false)
		{
			var transform = component.transform;
			var current = useLocalPosition ? transform.localPosition : transform.position;
			return component.TweenPosition(useLocalPosition).SetStartValue(startPosition).SetEndValue(current);
		}

		public static Tween<Vector3> TweenScale(this Component component)
		{
			var transform = component.transform;
			return Tween<Vector3>.Obtain().Bind(transform, () => transform.localScale, value => transform.localScale = value);
		}

		/// <summary>Turns the object's euler angles from the current rotation (read at Play) to endRotation.</summary>
		public static Tween<Vector3> TweenRotateTo(this Component component, Vector3 endRotation)
		{
			var transform = component.transform;
			return Tween<Vector3>.Obtain()
				.Bind(transform, () => transform.rotation.eulerAngles, value => transform.rotation = Quaternion.Euler(value))
				.SetEndValue(endRotation);
		}

		/// <summary>Tweens the public property or field of that name, set through reflection each frame.</summary>
		public static Tween<T> TweenProperty<T>(this Component component, string propertyName)
		{
			var type = component.GetType();
			var property = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
			if (property != null)
				return Tween<T>.Obtain().Bind(component, () => (T)property.GetValue(component, null), value => property.SetValue(component, value, null));

			var field = type.GetField(propertyName, BindingFlags.Public | BindingFlags.Instance);
			if (field != null)
				return Tween<T>.Obtain().Bind(component, () => (T)field.GetValue(component), value => field.SetValue(component, value));

			throw new System.ArgumentException("No public property or field '" + propertyName + "' on " + type.Name);
		}
	}
}
