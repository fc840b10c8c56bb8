using DaikonForge.Tween;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// The selected mission's number, long name and briefing. Show fades it in; ShowWithoutAnimation
	/// shows it at once.
	/// </summary>
	public class MissionInfoView : MonoBehaviour
	{
		private const float AppearTime = 0.5f;

		public Text MissionNumberText;
		public Text MissionNameText;
		public Text DescriptionText;
		public CanvasGroup CanvasGroup;

		private Tween<float> AppearTween = new Tween<float>();

		private MissionNames MissionNames;
		private ILocalization Localization;

		private void Awake()
		{
			MissionNames = CompositionRoot.GetMissionNames();
			Localization = CompositionRoot.GetLocalization();
		}

		/// <summary>
		/// Fades in over 0.5 s of unscaled time.
		/// </summary>
		public void Show(Missions mission)
		{
			ShowWithoutAnimation(mission);

			CanvasGroup.alpha = 0f;
			AppearTween = new Tween<float>()
				.SetTimeScaleIndependent(true)
				.SetStartValue(0f)
				.SetEndValue(1f)
				.SetDuration(AppearTime)
				.OnExecute(value => CanvasGroup.alpha = value);
			AppearTween.Play();
		}

		public void ShowWithoutAnimation(Missions mission)
		{
			AppearTween.Stop();

			MissionNumberText.text = Localization["#MISSION"] + " " + MissionNames.GetIndex(mission);
			MissionNameText.text = MissionNames.GetLong(mission);
			DescriptionText.text = MissionNames.GetFullDescription(mission);
			CanvasGroup.alpha = 1f;
		}

		/// <summary>
		/// The view stays fully shown while the next level loads: a fade still running is ended.
		/// </summary>
		public void HoldForLoadingLevel()
		{
			AppearTween.Stop();
			CanvasGroup.alpha = 1f;
		}
	}
}
