// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.Messages
{
	/// <summary>
	/// Delivers each posted message to the subscribers of its type.
	/// </summary>
	public interface IMessageBus
	{
		void Subscribe<T>(IHandleMessage<T> subscriber);

		void Unsubscribe<T>(IHandleMessage<T> subscriber);

		void Post<T>(T message);
	}
}
