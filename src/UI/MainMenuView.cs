using System;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// The PC main menu: its buttons become events. The debug button works as a toggle: each click
	/// flips its state, shows it with DebugCheckmark and carries the new state.
	/// </summary>
	public class MainMenuView : MonoBehaviour, IMainMenuView
	{
		public Button IntroButton;
		public Button CampaignButton;
		public Button SettingsButton;
		public Button DebugButton;
		public Button ExitButton;
		public GameObject DebugCheckmark;

		public event Action IntroClicked = () => {};
		public event Action CampaignClicked = () => {};
		public event Action SettingsClicked = () => {};
		public event Action<bool> DebugClicked = isOn => {};
		public event Action ExitClicked = () => {};
		/// <summary>
		/// The video settings are applied by GameSettings through its own view, so this view never
		/// raises it.
		/// </summary>
		public event Action<VideoSettings> SettingsApplying = settings => {};

		private bool IsDebugOn;
		private AudioManager AudioManager;

		private void Awake()
		{
			AudioManager = CompositionRoot.GetAudioManager();

			IntroButton.onClick.AddListener(() => Click(IntroClicked));
			CampaignButton.onClick.AddListener(() => Click(CampaignClicked));
			SettingsButton.onClick.AddListener(() => Click(SettingsClicked));
			ExitButton.onClick.AddListener(() => Click(ExitClicked));
			DebugButton.onClick.AddListener(ClickDebug);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void ShowButtons()
		{
			SetButtonsActive(true);
		}

		public void HideButtons()
		{
			SetButtonsActive(false);
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}

		public void SetDebugToggle(bool isOn)
		{
			IsDebugOn = isOn;
			DebugCheckmark.SetActive(isOn);
		}

		private void SetButtonsActive(bool active)
		{
			IntroButton.gameObject.SetActive(active);
			CampaignButton.gameObject.SetActive(active);
			SettingsButton.gameObject.SetActive(active);
			DebugButton.gameObject.SetActive(active);
			ExitButton.gameObject.SetActive(active);
		}

		private void Click(Action clicked)
		{
			AudioManager.PlayOneShot(Sounds.ClickButton);
			clicked();
		}

		private void ClickDebug()
		{
			AudioManager.PlayOneShot(Sounds.ClickButton);
			SetDebugToggle(!IsDebugOn);
			DebugClicked(IsDebugOn);
		}
	}
}
