/*
 * Mission contract covering lifecycle control, a settable Karmium amount and the list of
 * producible units. Each change has a matching event for subscribers. PauseUntil takes a function
 * that returns a promise, and it returns a promise itself.
 */
using System;
using System.Collections.Generic;

using Mars.UI;

using Evtebex.Async;

namespace Mars.Mission
{
    public interface IMission
    {
        event Action KarmiumUpdated;
        event Action Ran;
        event Action Paused;
        event Action Resumed;
        event Action AvailableToProduceUpdated;

        int Karmium { get; set; }
        string MissionName { get; }
        Missions MissionType { get; }
        IList<Units> AvailableToProduce { get; }
        bool IsStarted { get; }

        void Run();
        void Pause();
        void Resume();
        void Quit();
        /// <summary>
        /// This overload is marked Obsolete, so calling it produces a compiler warning. Use the
        /// overload that takes a DefeatResult instead.
        /// </summary>
        [Obsolete]
        void Defeat();
        void Defeat(DefeatResult result);
        void Win();
        IPromise PauseUntil(Func<IPromise> func);
    }
}
