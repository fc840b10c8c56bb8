/*
 * Mission selection screen view. It turns button clicks and planet drag or touch input into events
 * for a presenter, and forwards mission lists and selections to a MissionScrollRect and a
 * MissionInfoView. The scroll rect registers itself through the ScrollRect setter, so mission
 * buttons can only be added after that. Starting a mission hands the info panel to the loading
 * screen and fades the rest of the screen out.
 */
using System;
using System.Collections.Generic;
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections;
using Action = System.Action;

namespace Mars.UI
{
	public class HorizontalMissionSelectorView : MonoBehaviour, IHorizontalMissionSelectorView
	{
		public MissionScrollRect ScrollRect { private get; set; }
		
		public Button StartButton, BackButton;
		public MissionInfoView MissionInfoView;

		public CanvasGroup MainCanvas;

		/// <summary>
		/// Empty default handlers let these events be raised with no subscribers and no null check.
		/// </summary>
		public event Action 						StartButtonTouched 	 	= () => {};
		public event Action 						MenuButtonTouched 	 	= () => {};
		public event Action							PlanetTouched		 	= () => {};
		public event Action<Vector2> 				PlanetDragged 		 	= delta => {};
		public event Action<Vector2> 				PlanetDragCompleted 	= delta => {};
		public event Action<Missions>				MissionSelecting		= mission => {};
		public event Action<Missions>				MissionSelected			= mission => {};

		private bool 			IsFirstSelection = true;
		
		private Missions 		SelectedMission;
		private MissionNames 	MissionNames;
		private AudioManager 	AudioManager;
		private ILocalization	Localization;

		private LoadingScreen 	LoadingScreen;
		
		private void Awake()
		{
			StartButton.onClick.AddListener(ClickStart);
			BackButton.onClick.AddListener(ClickBack);

			MissionNames = CompositionRoot.GetMissionNames();
			AudioManager = CompositionRoot.GetAudioManager();
			LoadingScreen = CompositionRoot.GetLoadingScreen();
		}

		private void Start()
		{
			LoadingScreen.ClearCanvasKeeper();
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}
		
		public void OnDrag(PointerEventData data)
		{
			var delta = DragDataToDelta(data);
			PlanetDragged(delta);
		}

		public void OnEndDrag(PointerEventData data)
		{
			var delta = DragDataToDelta(data);
			PlanetDragCompleted(delta);
		}

		public void OnPointerDown(PointerEventData data)
		{
			PlanetTouched();
		}
		
		
		public void SetMissionButtons(IList<Missions> missions)
		{
			foreach (var mission in missions)
				ScrollRect.AddItem(MissionNames.GetShort(mission), mission);
		}
		
		public void AddMissionButton(Missions mission)
		{
			ScrollRect.AddItemAnimated(MissionNames.GetShort(mission), mission);
		}

		public void SelectMission(Missions mission)
		{
			StopAllCoroutines();
			ScrollRect.SelectMission(mission);
			// The info panel animates only for a new mission or the first selection.
			// MissionSelecting fires every time, even for a repeat.
			if(SelectedMission != mission || IsFirstSelection)
			{
				MissionInfoView.Show(mission);
				SelectedMission = mission;
				IsFirstSelection = false;
			}
			
			MissionSelecting(mission);
		}
		
		public void SetCurrentMission(Missions mission)
		{
			StopAllCoroutines();
			ScrollRect.SelectMission(mission);
			// Sets state without animation or event, and leaves IsFirstSelection set, so the next
			// SelectMission still shows the info panel.
			MissionInfoView.ShowWithoutAnimation(mission);
			SelectedMission = mission;
		}

		public void Show()
		{}

		public void Hide()
		{}

		void ClickBack()
		{
			AudioManager.PlayOneShot(Sounds.BackButton);
			MenuButtonTouched();
		}

		void ClickStart()
		{
			AudioManager.PlayOneShot(Sounds.StartMission);

			// The info panel is kept on the loading screen canvas and held before the fade, so it
			// stays visible while the level loads.
			LoadingScreen.KeepOnCanvas(MissionInfoView.transform);
			MissionInfoView.HoldForLoadingLevel();
			
			Disappear();
		    StartButtonTouched();
		}
		
		private static Vector2 DragDataToDelta(PointerEventData data)
		{
			// Converts the pixel delta to a fraction of screen size with y flipped; for example,
			// (96, 54) on 1920x1080 gives (0.05, -0.05).
			var result = new Vector2(data.delta.x / Screen.width, -data.delta.y / Screen.height);
			return result;
		}

		private void Disappear()
		{
			// Input is blocked at once. Alpha then falls from 1 to 0 over 1 s, independent of time
			// scale.
			MainCanvas.interactable = false;

			var tween = new Tween<float>()
				.SetTimeScaleIndependent(true)
				.SetStartValue(1)
				.SetEndValue(0)
				.SetDuration(1)
				.SetEasing(TweenEasingFunctions.EaseInExpo);

			tween.OnExecute(value => MainCanvas.alpha = value);
			tween.Play();
		}
	}
}
