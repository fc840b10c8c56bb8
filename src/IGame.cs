/*
 * Declares game-wide state: pause and resume with matching events, first-play and skip-briefing
 * flags, head and last played missions, and unlocking the mission after a given one.
 */
using System;
using Mars.Mission;

namespace Mars
{
    public interface IGame
    {
        event Action Paused;
        event Action Resumed;

        bool IsFirstPlay { get; set; }

        HeadMission HeadMission
        {
            get; set;
        }

        Missions LastPlayedMission
        {
            get; set;
        }

        bool SkipBriefing
        {
            get; set;
        }

        void Pause();

        void Resume();

        void UnlockNextMission(Missions current);
    }
}
