// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, as used behind Button.onClick and ScrollRect.onValueChanged.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		readonly List<Delegate> calls = new List<Delegate>();

		public void RemoveAllListeners()
		{
			calls.Clear();
		}

		internal void AddCall(Delegate call)
		{
			if (call != null)
			{
				calls.Add(call);
			}
		}

		internal void RemoveCall(Delegate call)
		{
			calls.RemoveAll(c => c.Equals(call));
		}

		// The listeners at the time of the call; those added or removed during it count from the next one.
		internal Delegate[] Calls()
		{
			return calls.ToArray();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		public void Invoke()
		{
			foreach (var call in Calls())
			{
				((UnityAction)call)();
			}
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (var call in Calls())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}
}
