// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using System;
using System.Collections.Generic;

namespace Apex.Messages
{
	/// <summary>
	/// Message bus that delivers at once, in subscription order. A subscriber is held once however
	/// often it subscribes.
	/// </summary>
	public class BasicMessageBus : IMessageBus
	{
		private readonly Dictionary<Type, List<object>> _subscribers = new Dictionary<Type, List<object>>();

		public void Subscribe<T>(IHandleMessage<T> subscriber)
		{
			List<object> list;
			if (!_subscribers.TryGetValue(typeof(T), out list))
			{
				list = new List<object>();
				_subscribers.Add(typeof(T), list);
			}

			if (!list.Contains(subscriber))
			{
				list.Add(subscriber);
			}
		}

		public void Unsubscribe<T>(IHandleMessage<T> subscriber)
		{
			List<object> list;
			if (_subscribers.TryGetValue(typeof(T), out list))
			{
				list.Remove(subscriber);
			}
		}

		public void Post<T>(T message)
		{
			List<object> list;
			if (!_subscribers.TryGetValue(typeof(T), out list))
			{
				return;
			}

			// Handlers may subscribe or unsubscribe while the message is delivered, so this runs
			// over a copy.
			var current = list.ToArray();
			for (int i = 0; i < current.Length; i++)
			{
				((IHandleMessage<T>)current[i]).Handle(message);
			}
		}
	}
}
