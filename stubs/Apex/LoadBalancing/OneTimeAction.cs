// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using System;

namespace Apex.LoadBalancing
{
	/// <summary>
	/// Runs an action once; the action gets the time since the item was added.
	/// </summary>
	public class OneTimeAction : ILoadBalanced
	{
		private readonly Action<float> _action;

		public OneTimeAction(Action<float> action)
		{
			_action = action;
		}

		public bool repeat
		{
			get { return false; }
		}

		public float? ExecuteUpdate(float deltaTime, float nextInterval)
		{
			_action(deltaTime);
			return null;
		}
	}
}
