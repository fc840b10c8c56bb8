using System;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;

namespace Mars.Tests
{
	/// <summary>
	/// Builds what a mission's scene holds: units, their groups, markers, and the mission object
	/// with its presenter; and reaches the dialogs the player clicks.
	/// </summary>
	static class MissionScene
	{
		/// <summary>
		/// A unit as its prefab holds it: the unit, its behaviour and its health, placed at x, z.
		/// </summary>
		public static TUnit Unit<TUnit, TBehaviour>(float x, float z, float maxHealth = 100)
			where TUnit : BaseUnit where TBehaviour : Component
		{
			var go = new GameObject(typeof(TUnit).Name);
			go.SetActive(false);
			go.transform.position = new Vector3(x, 0, z);
			var unit = go.AddComponent<TUnit>();
			unit.Properties.Get<GameProperties.MaxHealth>().Value = maxHealth;
			go.AddComponent<TBehaviour>();
			go.AddComponent<Health>();
			go.SetActive(true);
			return unit;
		}

		public static Marine Marine(float x, float z)
		{
			return Unit<Marine, HumanUnitBehaviour>(x, z);
		}

		public static Warrior Warrior(float x, float z)
		{
			return Unit<Warrior, AlienUnitBehaviour>(x, z);
		}

		/// <summary>
		/// A group object with its units as children, awake after them, as the scene holds it.
		/// </summary>
		public static UnitGroup2 Group(params BaseUnit[] units)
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
		/// The mission object: its fields are set before it wakes, then the first frame runs it.
		/// </summary>
		public static T Mission<T>(Action<T> setup) where T : Mission.Mission
		{
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			var mission = go.AddComponent<T>();
			setup(mission);
			go.SetActive(true);
			return mission;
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
