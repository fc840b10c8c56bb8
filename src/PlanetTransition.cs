/*
 * Moves the menu camera between the main menu and the mission selector. Awake gets both screens
 * through CompositionRoot callbacks and wires their events. Starting a campaign hides the main
 * menu and plays the settings camera path; cancelling plays the main menu path. When either
 * animation finishes, the destination screen is shown and the camera is reparented under its
 * CameraPivot. IsMainMenu is static, so it is shared by all instances and survives the object
 * being recreated, letting Start put the camera back at the screen last shown.
 */
using System;
using DaikonForge.Tween;
using UnityEngine;

namespace Mars
{
	public class PlanetTransition : MonoBehaviour
	{
		private void Awake()
		{
			TransitionTween = new Tween<float>();

			CompositionRoot.GetMissionSelector((IMissionSelector missionSelector) =>
			{
				MissionSelector = missionSelector;
				MissionSelector.Canceled += MoveToMainMenu;
			});

			CompositionRoot.GetMainMenu((IMainMenu mainMenu) =>
			{
				MainMenu = mainMenu;
				MainMenu.CampaignStarting += MoveToMissionSelector;
			});

			MainMenuAnimator.AnimationFinishedEvent += () =>
			{
				MainMenu.Show();
				this.transform.SetParent(MainMenu.CameraPivot);
			};

			SettingsAnimator.AnimationFinishedEvent += () =>
			{
				MissionSelector.Show();
				this.transform.SetParent(MissionSelector.CameraPivot);
			};
		}

		private void Start()
		{
			// Start relies on both CompositionRoot callbacks having already delivered their
			// screens.
			if (IsMainMenu)
			{
				SetPosition(MainMenu.CameraPivot);
				MainMenu.Show();
			}
			else
			{
				SetPosition(MissionSelector.CameraPivot);
				MissionSelector.Show();
			}
		}

		private void MoveToMainMenu()
		{
			MainMenuAnimator.Stop();
			MainMenuAnimator.Play();
			IsMainMenu = true;
		}

		private void MoveToMissionSelector()
		{
			MainMenu.Hide();

			SettingsAnimator.Stop();
			SettingsAnimator.Play();
			IsMainMenu = false;
		}

		private void SetPosition(Transform target)
		{
			transform.SetParent(target, false);
			transform.position = target.position;
			transform.rotation = target.rotation;
		}

		private void TweenTo(BezierCurve curve, Transform target, Action callback)
		{
			// Detaching keeps the world pose, so the tween starts from where the camera is.
			transform.SetParent(null, true);

			var startPosition = transform.position;
			var startRotaion = transform.rotation;

			// Any running transition is stopped before a new tween replaces it.
			TransitionTween.Stop();
			TransitionTween = new Tween<float>();
			TransitionTween.SetTimeScaleIndependent(false)
				.SetStartValue(0.0f)
				.SetEndValue(1.0f)
				.SetDuration(TransitionTime)
				.SetEasing(TweenEasingFunctions.EaseInOutSine)
				.OnExecute((float value) =>
			{
				// One eased parameter, running from 0 to 1 over 2 seconds, picks both the camera
				// point and the look point on LookPath, so position and view direction stay in
				// step.
				var position = curve.GetPointAt(value);
				var lookAtPoint = LookPath.GetPointAt(value);

				var rotation = Quaternion.LookRotation(lookAtPoint - position);

				transform.position = position;
				transform.rotation = rotation;
			});
			TransitionTween.OnCompleted((TweenBase tween) =>
			{
				transform.SetParent(target);
				callback();
			});
			TransitionTween.Play();
		}

		private const float TransitionTime = 2f;

		public BezierCurve SettingsPath;
		public BezierCurve MainMenuPath;
		public BezierCurve LookPath;

		public CameraPathAnimator MainMenuAnimator;
		public CameraPathAnimator SettingsAnimator;

		private IMainMenu MainMenu;
		private IMissionSelector MissionSelector;

		private DaikonForge.Tween.Tween<float> TransitionTween;

		private static bool IsMainMenu = true;
	}
}
