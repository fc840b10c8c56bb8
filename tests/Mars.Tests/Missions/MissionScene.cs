using System;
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
			var health = unit.Properties == null ? null : unit.Properties.Get<GameProperties.MaxHealth>();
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
		/// A marine with its animations, each a second long as the game's clips are about.
		/// </summary>
		public static Marine Marine(float x, float z)
		{
			foreach (Animations.Marine clip in Enum.GetValues(typeof(Animations.Marine)))
			{
				Resources.Load<AnimationClip>("Marine/" + clip).length = 1;
			}
			return Unit<Marine, HumanUnitBehaviour>(x, z, typeof(Animation), typeof(Animations.MarineAnimator));
		}

		public static Warrior Warrior(float x, float z)
		{
			return Unit<Warrior, AlienUnitBehaviour>(x, z);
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

		public static T Marker<T>(float x, float z) where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.transform.position = new Vector3(x, 0, z);
			return go.AddComponent<T>();
		}

		/// <summary>
		/// The mission object, played as the player's head mission: its fields are set before it
		/// wakes, then the first frame runs it.
		/// </summary>
		public static T Mission<T>(Action<T> setup) where T : Mission.Mission
		{
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			var mission = go.AddComponent<T>();
			CompositionRoot.GetGame().HeadMission = new HeadMission(mission.MissionType, false);
			setup(mission);
			go.SetActive(true);
			return mission;
		}

		/// <summary>
		/// Won: the next mission is unlocked and the campaign is loaded.
		/// </summary>
		public static void AssertWon(Missions mission)
		{
			Assert.Equal(mission + 1, CompositionRoot.GetGame().HeadMission.Mission);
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

		public static void ClickVictory()
		{
			CompositionRoot.GetMissionUIRoot().DialogPanel.GetComponentInChildren<VictoryDialogBox>().ButtonContinue.onClick.Invoke();
		}

		public static void ClickDefeat(DefeatResult result)
		{
			var box = CompositionRoot.GetMissionUIRoot().DialogPanel.GetComponentInChildren<DefeatDialogBox>();
			(result == DefeatResult.Restart ? box.ButtonRestart : box.ButtonMenu).onClick.Invoke();
		}

		/// <summary>
		/// The rectangle selection hint as its prefab holds it: two sliding fingers and the
		/// rectangle between them.
		/// </summary>
		public static void AddRectSelectHint()
		{
			var go = new GameObject("MouseRectSelect");
			go.SetActive(false);
			var hint = go.AddComponent<TutorialFingerRectSelect>();
			hint.FingerSlide1 = Child<TutorialFingerSlide2D>(go, "Finger1");
			hint.FingerSlide2 = Child<TutorialFingerSlide2D>(go, "Finger2");
			hint.SelectionRect = Child<SelectionRect>(go, "SelectionRect");
			Resources.Add("Widgets/MouseRectSelect", go);
		}

		static T Child<T>(GameObject parent, string name) where T : Component
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}
	}
}
