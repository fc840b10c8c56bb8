/*
 * Broadcasts SpawnerStop; the empty default handler allows raising it with no subscribers.
 */
using Evtebex.Async;
using System;

namespace Mars
{
	public class SpawnerMediator : ISpawnerMediator
	{
		public event Action SpawnerStop = delegate {};
		
		public void RaiseSpawnerStop()
		{
			SpawnerStop();
		}
	}
}
