/*
 * Declares a SpawnerStop event together with the method that raises it.
 */
using System;

namespace Mars
{
    public interface ISpawnerMediator
    {
        event Action SpawnerStop;

        void RaiseSpawnerStop();
    }
}
