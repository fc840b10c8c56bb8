using System;
using Apex.Steering.Props;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Mars.Tests
{
	/// <summary>
	/// Builds what a mission's scene holds: units, their groups, markers, and the mission object
	/// with its presenter; and reaches the dialogs the player clicks.
	/// </summary>
	static class MissionScene
	{
		/// <summary>
		/// A unit as the scene holds it: an instance of the project's prefab of its type, placed at
		/// x, z, with the scene's own settings made before it wakes.
		/// </summary>
		public static TUnit Unit<TUnit>(Units type, float x, float z, Action<TUnit> setup = null) where TUnit : Component
		{
			GiveClipsLengths(typeof(TUnit).Name);
			var prefab = Resources.Load<GameObject>("Units/" + type);
			prefab.SetActive(false);
			var go = (GameObject)Object.Instantiate(prefab);
			prefab.SetActive(true);
			go.transform.position = new Vector3(x, 0, z);
			var unit = go.GetComponent<TUnit>();
			if (setup != null)
			{
				setup(unit);
			}
			go.SetActive(true);
			return unit;
		}

		/// <summary>
		/// The unit's animation clips (art, blank here) last a second each, as the game's clips
		/// are about, so a dying unit is seen dying for a while.
		/// </summary>
		static void GiveClipsLengths(string unitClass)
		{
			var clips = typeof(Animations.IAnimator).Assembly.GetType("Mars.Animations." + unitClass);
			if (clips == null || !clips.IsEnum)
			{
				return;
			}
			foreach (var clip in Enum.GetValues(clips))
			{
				Resources.Load<AnimationClip>(clips.Name + "/" + clip).length = 1;
			}
		}

		/// <summary>
		/// A unit of the type its class is named after.
		/// </summary>
		public static TUnit Unit<TUnit>(float x, float z) where TUnit : Component
		{
			return Unit<TUnit>((Units)Enum.Parse(typeof(Units), typeof(TUnit).Name), x, z);
		}

		public static Marine Marine(float x, float z)
		{
			return Unit<Marine>(x, z);
		}

		public static Hunter Hunter(float x, float z)
		{
			return Unit<Hunter>(x, z);
		}

		/// <summary>
		/// A bonus container lying at x, z.
		/// </summary>
		public static T Container<T>(float x, float z) where T : AbstractBonusContainer
		{
			return Unit<T>(x, z);
		}

		/// <summary>
		/// A group object with its units as children, awake after them, as the scene holds it.
		/// </summary>
		public static UnitGroup2 Group(params Component[] units)
		{
			var go = new GameObject("Group");
			go.SetActive(false);
			var group = go.AddComponent<UnitGroup2>();
			foreach (var unit in units)
			{
				unit.transform.SetParent(go.transform, true);
			}
			go.SetActive(true);
			return group;
		}

		/// <summary>
		/// A group of the older kind, which keeps its units switched off until the mission spawns
		/// them.
		/// </summary>
		public static UnitGroup OldGroup(params Component[] units)
		{
			var go = new GameObject("Group");
			foreach (var unit in units)
			{
				unit.transform.SetParent(go.transform, true);
			}
			return go.AddComponent<UnitGroup>();
		}

		/// <summary>
		/// A patrol route through points at (x, z) pairs.
		/// </summary>
		public static PatrolRoute Route(params float[] xz)
		{
			var route = new GameObject("PatrolRoute").AddComponent<PatrolRoute>();
			route.patrolPoints = new Transform[xz.Length / 2];
			for (var i = 0; i < route.patrolPoints.Length; i++)
			{
				route.patrolPoints[i] = new GameObject("Point").transform;
				route.patrolPoints[i].position = new Vector3(xz[2 * i], 0, xz[2 * i + 1]);
			}
			return route;
		}

		public static T Marker<T>(float x, float z) where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.transform.position = new Vector3(x, 0, z);
			return go.AddComponent<T>();
		}

		/// <summary>
		/// The mission object, played as the player's head mission, with the presenter its scene
		/// puts beside it: its fields are set before it wakes, then the first frame runs it.
		/// </summary>
		public static T Mission<T>(Action<T> setup, Type presenter = null) where T : Mission.Mission
		{
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			if (presenter != null)
			{
				go.AddComponent(presenter);
			}
			var mission = go.AddComponent<T>();
			CompositionRoot.GetGame().HeadMission = new HeadMission(mission.MissionType, false);
			setup(mission);
			go.SetActive(true);
			return mission;
		}

		/// <summary>
		/// Won: the next mission, if there is one, is unlocked and the campaign is loaded.
		/// </summary>
		public static void AssertWon(Missions mission)
		{
			var next = Enum.IsDefined(typeof(Missions), mission + 1) ? mission + 1 : mission;
			Assert.Equal(next, CompositionRoot.GetGame().HeadMission.Mission);
			Assert.Equal("CampaignPC", Application.loadedLevelName);
		}

		/// <summary>
		/// Lost, and back to the campaign with nothing unlocked.
		/// </summary>
		public static void AssertLost(Missions mission)
		{
			Assert.Equal(mission, CompositionRoot.GetGame().HeadMission.Mission);
			Assert.Equal("CampaignPC", Application.loadedLevelName);
		}

		/// <summary>
		/// Lost, and the player chose to restart: the mission's scene loads again, without the
		/// briefing, and nothing is unlocked.
		/// </summary>
		public static void AssertRestarted(Missions mission)
		{
			Assert.Equal(mission, CompositionRoot.GetGame().HeadMission.Mission);
			Assert.True(CompositionRoot.GetGame().SkipBriefing);
			Assert.Equal(mission.ToString(), Application.loadedLevelName);
		}

		public static HUDView Hud(IMission mission)
		{
			return (HUDView)((Component)mission).GetComponent<BaseMissionPresenter>().HUDView;
		}

		public static PauseMenuViewPC PauseMenu(IMission mission)
		{
			return (PauseMenuViewPC)((Component)mission).GetComponent<BaseMissionPresenter>().PauseMenuView;
		}

		/// <summary>
		/// The level's ground, which the input finds the clicked point on.
		/// </summary>
		public static void Ground()
		{
			var ground = new GameObject("Ground") { layer = (int)Layers.ApexTerrain };
			ground.transform.position = new Vector3(0f, -10000f, 0f);
			ground.AddComponent<SphereCollider>().radius = 10000f;
		}

		/// <summary>
		/// A mouse click with the button on the point, as the game camera shows it.
		/// </summary>
		public static void Click(int button, Vector3 point)
		{
			Input.mousePosition = CompositionRoot.GetGameCamera().MainCamera.WorldToScreenPoint(point);
			Frames.Run();
			Input.SetMouseButton(button, true);
			Frames.Run();
			Input.SetMouseButton(button, false);
			Frames.Run(30);
		}

		/// <summary>
		/// The player reads the character dialogs for a while, clicking on through each one.
		/// </summary>
		public static void ReadDialogs(float seconds)
		{
			for (var time = 0f; time < seconds; time += 0.5f)
			{
				Frames.RunSeconds(0.5f);
				foreach (var box in CompositionRoot.GetMissionUIRoot().DialogPanel.GetComponentsInChildren<CharacterDialogBox>())
				{
					box.Button.onClick.Invoke();
				}
			}
		}

		public static void ClickVictory()
		{
			CompositionRoot.GetMissionUIRoot().DialogPanel.GetComponentInChildren<VictoryDialogBox>().ButtonContinue.onClick.Invoke();
		}

		public static void ClickDefeat(DefeatResult result)
		{
			var box = CompositionRoot.GetMissionUIRoot().DialogPanel.GetComponentInChildren<DefeatDialogBox>();
			(result == DefeatResult.Restart ? box.ButtonRestart : box.ButtonMenu).onClick.Invoke();
		}
	}
}
