// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using Apex.Messages;

namespace Apex.Services
{
	/// <summary>
	/// Shared services; the message bus is made on first use and may be replaced.
	/// </summary>
	public static class GameServices
	{
		private static IMessageBus _messageBus;

		public static IMessageBus messageBus
		{
			get
			{
				if (_messageBus == null)
				{
					_messageBus = new BasicMessageBus();
				}

				return _messageBus;
			}

			set
			{
				_messageBus = value;
			}
		}
	}
}
