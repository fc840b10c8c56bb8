/*
 * Declares start, win and defeat reporting calls, each taking the mission concerned.
 */
namespace Mars
{
    public interface IAnalytics
    {
        void StartMission(Missions mission);
        void WinMission(Missions mission);
        void DefeatMission(Missions mission);
    }
}
