// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.Messages
{
	/// <summary>
	/// A subscriber to messages of type T.
	/// </summary>
	public interface IHandleMessage<T>
	{
		void Handle(T message);
	}
}
