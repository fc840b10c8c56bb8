using System;
using System.Collections.Generic;
using DaikonForge.Tween;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// The PC mission list: one item per mission, top to bottom, with the selected one highlighted
	/// and scrolled to, its number and its description. Clicks on the items, the start button and the
	/// back button become events; the selection itself is the presenter's.
	/// </summary>
	public class VerticalMissionSelectorView : MonoBehaviour, IVerticalMissionSelectorView
	{
		private const float ScrollTime = 0.3f;
		private const float DescriptionAppearTime = 0.5f;

		public Button StartButton;
		public Button BackButton;
		public ScrollRect ScrollRect;
		public GameObject TopInfoContainer;
		public GameObject MissionInfo;
		public Text MissionNumberText;
		public Text DescriptionText;

		public event Action StartButtonClicked = () => {};
		public event Action MenuButtonClicked = () => {};
		public event Action<Missions> ItemClicked = mission => {};

		/// <summary>
		/// List order is the order on screen, from the top.
		/// </summary>
		private List<MissionScrollItem> Items = new List<MissionScrollItem>();

		private Tween<float> ScrollTween = new Tween<float>();
		private Tween<float> DescriptionTween = new Tween<float>();

		private IResourceManager ResourceManager;
		private MissionNames MissionNames;
		private ILocalization Localization;
		private AudioManager AudioManager;

		public bool IsActive
		{
			get { return gameObject.activeSelf; }
		}

		private void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
			MissionNames = CompositionRoot.GetMissionNames();
			Localization = CompositionRoot.GetLocalization();
			AudioManager = CompositionRoot.GetAudioManager();

			StartButton.onClick.AddListener(ClickStart);
			BackButton.onClick.AddListener(ClickBack);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void ShowTopInfoContainer()
		{
			TopInfoContainer.SetActive(true);
		}

		public void ShowMissionNumber(Missions mission)
		{
			MissionNumberText.text = Localization["#MISSION"] + " " + MissionNames.GetIndex(mission);
		}

		/// <summary>
		/// The description fades in over 0.5 s of unscaled time.
		/// </summary>
		public void ShowDescriptionAnimated(Missions mission)
		{
			DescriptionText.text = MissionNames.GetFullDescription(mission);

			DescriptionTween.Stop();
			DescriptionTween = new Tween<float>()
				.SetTimeScaleIndependent(true)
				.SetStartValue(0f)
				.SetEndValue(1f)
				.SetDuration(DescriptionAppearTime)
				.OnExecute(value => SetDescriptionAlpha(value));
			DescriptionTween.Play();
		}

		public void HideMissionInfo()
		{
			MissionInfo.SetActive(false);
		}

		public void SetStartButtonActive(bool active)
		{
			StartButton.gameObject.SetActive(active);
		}

		public void SetBackButtonActive(bool active)
		{
			BackButton.gameObject.SetActive(active);
		}

		public void TweenToMission(Missions mission)
		{
			var item = FindItem(mission);
			HighlightItem(item);

			ScrollTween.Stop();
			ScrollTween = new Tween<float>()
				.SetTimeScaleIndependent(true)
				.SetStartValue(ScrollRect.verticalNormalizedPosition)
				.SetEndValue(ItemPosition(item))
				.SetDuration(ScrollTime)
				.SetEasing(TweenEasingFunctions.EaseOutBack)
				.OnExecute(value => ScrollRect.verticalNormalizedPosition = value);
			ScrollTween.Play();
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}

		/// <summary>
		/// Replaces the items shown before.
		/// </summary>
		public void SetMissionButtons(IList<Missions> missions)
		{
			foreach (var item in Items)
			{
				Destroy(item.gameObject);
			}
			Items.Clear();

			foreach (var mission in missions)
			{
				AddItem(mission);
			}
		}

		/// <summary>
		/// The new item fades in, so that a just unlocked mission shows as a new entry.
		/// </summary>
		public void AddMissionButton(Missions mission)
		{
			var item = AddItem(mission);
			item.AnimateAppear();
		}

		/// <summary>
		/// Selects the mission at once, without scrolling or fading.
		/// </summary>
		public void SetCurrentMission(Missions mission)
		{
			var item = FindItem(mission);
			HighlightItem(item);
			ScrollTween.Stop();
			ScrollRect.verticalNormalizedPosition = ItemPosition(item);

			ShowMissionNumber(mission);
			DescriptionTween.Stop();
			DescriptionText.text = MissionNames.GetFullDescription(mission);
			SetDescriptionAlpha(1f);
		}

		private MissionScrollItem AddItem(Missions mission)
		{
			var item = ResourceManager.CreatePrefabInstance<Widgets, MissionScrollItem>(Widgets.MissionScrollItemPC);
			item.transform.SetParent(ScrollRect.content, false);
			item.Initialize(MissionNames.GetShort(mission), mission, OnItemClick);
			Items.Add(item);
			return item;
		}

		private MissionScrollItem FindItem(Missions mission)
		{
			foreach (var item in Items)
			{
				if (item.Mission == mission) return item;
			}
			return null;
		}

		/// <summary>
		/// The top item is at normalized position 1 and the bottom one at 0.
		/// </summary>
		private float ItemPosition(MissionScrollItem item)
		{
			if (Items.Count < 2) return 1f;
			return 1f - (float)Items.IndexOf(item) / (Items.Count - 1);
		}

		private void HighlightItem(MissionScrollItem item)
		{
			foreach (var other in Items)
			{
				other.SetHighlighted(other == item);
			}
		}

		private void SetDescriptionAlpha(float alpha)
		{
			var color = DescriptionText.color;
			color.a = alpha;
			DescriptionText.color = color;
		}

		private void OnItemClick(MissionScrollItem item)
		{
			AudioManager.PlayOneShot(Sounds.ClickButton);
			ItemClicked(item.Mission);
		}

		private void ClickStart()
		{
			AudioManager.PlayOneShot(Sounds.StartMission);
			StartButtonClicked();
		}

		private void ClickBack()
		{
			AudioManager.PlayOneShot(Sounds.BackButton);
			MenuButtonClicked();
		}
	}
}
