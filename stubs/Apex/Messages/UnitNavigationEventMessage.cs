// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Messages
{
	/// <summary>
	/// Sent when a unit's navigation ends or fails; entity is the unit's GameObject.
	/// </summary>
	public class UnitNavigationEventMessage
	{
		public enum Event
		{
			DestinationReached,
			StoppedNoRouteExists,
			StoppedDestinationBlocked,
			StoppedRequestDecayed,
			Stuck
		}

		public UnitNavigationEventMessage(GameObject entity)
		{
			this.entity = entity;
		}

		public GameObject entity { get; private set; }

		public Event eventCode { get; set; }

		/// <summary>
		/// A handler sets it to tell later handlers the event has been dealt with.
		/// </summary>
		public bool isHandled { get; set; }
	}
}
