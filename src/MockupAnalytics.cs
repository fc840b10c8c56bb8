/*
 * Analytics variant whose three mission overrides do nothing and never call the base methods.
 */
using UnityEngine;

namespace Mars
{
    public class MockupAnalytics : BaseAnalytics, IAnalytics
    {
        public override void WinMission(Missions mission)
        {
        
        }

        public override void DefeatMission(Missions mission)
        {

        }

        public override void StartMission(Missions mission)
        {

        }
    }
}
