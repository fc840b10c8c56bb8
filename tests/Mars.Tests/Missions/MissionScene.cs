using System;
using Apex.Steering.Props;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	/// <summary>
	/// Builds what a mission's scene holds: units, their groups, markers, and the mission object
	/// with its presenter; and reaches the dialogs the player clicks.
	/// </summary>
	static class MissionScene
	{
		/// <summary>
		/// A unit as its prefab holds it: the unit, its behaviour, its health of 100, its body and
		/// the other parts it needs (a turret's watcher...), placed at x, z.
		/// </summary>
		public static TUnit Unit<TUnit, TBehaviour>(float x, float z, params Type[] parts)
			where TUnit : Component, IUnit where TBehaviour : Component
		{
			var go = new GameObject(typeof(TUnit).Name);
			go.SetActive(false);
			go.transform.position = new Vector3(x, 0, z);
			var unit = go.AddComponent<TUnit>();
			go.AddComponent<TBehaviour>();
			// Units without health (placeholders) have none on their prefab either.
			var health = unit.Properties.Get<GameProperties.MaxHealth>();
			if (health != null)
			{
				health.Value = 100;
				go.AddComponent<Health>();
			}
			go.AddComponent<Rigidbody>();
			foreach (var part in parts)
			{
				go.AddComponent(part);
			}
			AddPivots(go.GetComponent<TBehaviour>());
			go.SetActive(true);
			return unit;
		}

		/// <summary>
		/// The pivots a prefab gives its behaviour (the turrets' Left, Right, Center...): a child
		/// object for each of its Transform fields.
		/// </summary>
		static void AddPivots(Component behaviour)
		{
			foreach (var field in behaviour.GetType().GetFields())
			{
				if (field.FieldType == typeof(Transform) && field.GetValue(behaviour) == null)
				{
					var pivot = new GameObject(field.Name);
					pivot.transform.SetParent(behaviour.transform, false);
					field.SetValue(behaviour, pivot.transform);
				}
			}
		}

		/// <summary>
		/// A bonus container lying at x, z with its Karmium.
		/// </summary>
		public static T Container<T>(float x, float z, int karmium = 100) where T : AbstractBonusContainer
		{
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			go.transform.position = new Vector3(x, 0, z);
			var container = go.AddComponent<T>();
			container.Karmium = karmium;
			go.AddComponent<BuildingBehaviour>();
			go.SetActive(true);
			return container;
		}

		/// <summary>
		/// A unit with its animations, each clip a second long as the game's clips are about.
		/// </summary>
		public static TUnit Animated<TUnit, TBehaviour, TAnimator, TClips>(float x, float z)
			where TUnit : Component, IUnit where TBehaviour : Component where TAnimator : Component
		{
			foreach (var clip in Enum.GetValues(typeof(TClips)))
			{
				Resources.Load<AnimationClip>(typeof(TClips).Name + "/" + clip).length = 1;
			}
			return Unit<TUnit, TBehaviour>(x, z, typeof(Animation), typeof(TAnimator));
		}

		/// <summary>
		/// Barracks with the point beside them where their units come out.
		/// </summary>
		public static Kazarma Kazarma()
		{
			var kazarma = Unit<Kazarma, KazarmaBehaviour>(0, 0, typeof(SpawnPlace));
			var point = new GameObject("SpawnPoint").transform;
			point.SetParent(kazarma.transform, false);
			point.localPosition = new Vector3(0, 0, -5);
			kazarma.GetComponent<SpawnPlace>().SpawnPointList.Add(point);
			return kazarma;
		}

		public static Marine Marine(float x, float z)
		{
			return Animated<Marine, HumanUnitBehaviour, Animations.MarineAnimator, Animations.Marine>(x, z);
		}

		public static Hunter Hunter(float x, float z)
		{
			return Animated<Hunter, AlienUnitBehaviour, Animations.HunterAnimator, Animations.Hunter>(x, z);
		}

		/// <summary>
		/// Puts a unit built here in the Resources folder as the prefab its type spawns from.
		/// </summary>
		public static void Prefab(Units type, Component unit)
		{
			Resources.Add("Units/" + type, unit.gameObject);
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
