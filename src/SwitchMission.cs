/*
 * Static entry point that takes the mission to load.
 */
using UnityEngine;

namespace Mars
{
public static class SwitchMission
{
	public static void LoadMission(Missions mission)
    {
	}

}
}
