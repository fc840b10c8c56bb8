/*
 * UI for one mission. It creates a character dialog, victory and defeat boxes and an objectives
 * widget as children, adds and removes named objectives, and plays scripted dialog sequences. Each
 * dialog method chains show, a fixed wait, and then hide or the next line through promises, so
 * callers can await a whole conversation. ShowDefeat turns the defeat box's two buttons into a
 * single DefeatResult.
 */
using System.Collections.Generic;
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UI
{
	public class PermissionToLandView : MonoBehaviour, IPermissionToLandView
	{
		/// <summary>
		/// Seconds each dialog line stays on screen before the next step.
		/// </summary>
		const float DialogLifeTime = 3f;

		TweenWait DialogTimer;

		IViewFactory ViewFactory;
		IResourceManager ResourceManager;

		IDefeatDialogBox DefeatDialogBox;
		IVictoryDialogBox VictoryDialogBox;
		ICharacterDialogBox CharacterDialogView;
		TutorialWayMarker2D WayMarker;
		MissionUIRoot MissionUIRoot;
		private SpriteManager Sprites;

		IObjectivesWidget ObjectivesWidget;

		/// <summary>
		/// These ids come from the objectives widget through out parameters. Each Remove method
		/// needs its matching Add first, since only the Add sets the field.
		/// </summary>
		int DestroyMarineSurviveObjectiveID;
		int DestroyEnemyGroupObjectiveID;
		int DestroyTurretsObjectiveID;
		int DestroyBuildingObjectiveID;

		void Awake()
		{
			ViewFactory = CompositionRoot.GetViewFactory();
			MissionUIRoot = CompositionRoot.GetMissionUIRoot();
			ResourceManager = CompositionRoot.GetResourceManager();

			// The child views are created once here and reused by every dialog and objective call.
			CharacterDialogView = ViewFactory.CreateCharacterDialogWidget(transform);
			VictoryDialogBox = ViewFactory.CreateVictoryDialogBox(transform);
			DefeatDialogBox = ViewFactory.CreateDefeatDialogBox(transform);
			ObjectivesWidget = ViewFactory.CreateObjectivesWidget(transform);
			DialogTimer = new TweenWait(DialogLifeTime);
			Sprites = CompositionRoot.GetSpriteManager();
		}

		#region Objectives
		public void ShowWayMarker(Transform target)
		{
			// Each call takes a new pooled marker and overwrites WayMarker, so HideWayMarker hides
			// only the latest one.
			WayMarker = ResourceManager.GetFromPool<Widgets, TutorialWayMarker2D>(Widgets.TutorialWayMarker2D);
			WayMarker.Initialize(MissionUIRoot.TooltipPanel, target, Color.white);
		}

		public void HideWayMarker()
		{
			WayMarker.gameObject.SetActive(false);
		}

		public IPromise RemoveAllObjectives()
		{
			return ObjectivesWidget.RemoveAll();
		}

		public IPromise AddMarineMustSurviveObjective()
		{
			// Passes a message key, and the new id lands in the field for the later Remove.
			return ObjectivesWidget.Add("#МАРКУС ДОЛЖЕН ВЫЖИТЬ", out DestroyMarineSurviveObjectiveID);
		}

		public IPromise RemoveMarineMustSurviveObjective()
		{
			return ObjectivesWidget.Remove(DestroyMarineSurviveObjectiveID);
		}

		public IPromise AddDestroyWarriorsObjective()
		{
			return ObjectivesWidget.Add("#УНИЧТОЖИТЬ ГРУППУ СОЛДАТ", out DestroyEnemyGroupObjectiveID);
		}

		public IPromise RemoveDestroyWarriorsObjective()
		{
			return ObjectivesWidget.Remove(DestroyEnemyGroupObjectiveID);
		}

		public IPromise AddDestroyTurretsObjective()
		{
			return ObjectivesWidget.Add("#УНИЧТОЖИТЬ ТУРЕЛИ", out DestroyTurretsObjectiveID);
		}

		public IPromise RemoveDestroyTurretsObjective()
		{
			return ObjectivesWidget.Remove(DestroyTurretsObjectiveID);
		}

		public IPromise AddDestroyGeneratorObjective()
		{
			return ObjectivesWidget.Add("#УНИЧТОЖИТЬ ЗДАНИЕ ПРОТИВНИКА", out DestroyBuildingObjectiveID);
		}

		public IPromise RemoveDestroyGeneratorObjective()
		{
			return ObjectivesWidget.Remove(DestroyBuildingObjectiveID);
		}
		#endregion

		#region Dialogs

		public IPromise ShowMainObjectiveDialog()
		{
			// Two lines from one speaker: show, wait 3 s, next message, wait 3 s, hide. That is 6
			// s of waiting in all.
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ",
					"#Ваша основная цель - уничтожить базу врага на возвышенности.")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogView.NextMessage("#Майор Ангела окажет вам авиационную поддержку."))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowHelicopterDialog()
		{
			// Single-line dialogs like this one show, wait DialogLifeTime, then hide.
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAngelaRotrock, "#АНГЕЛА",
					"#Авиация не может выполнить задачу из-за сильного противодействия противника!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowMarinesReadyDialog()
		{
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarMarkus, "#МАРКУС",
					"#Морпехи готовы приступить к выполнению задачи.")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowAviationReadyDialog()
		{
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAngelaRotrock, "#АНГЕЛА",
					"#Авиация готова приступить к выполнению боевой задачи!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowDestroyGeneratorDialog()
		{
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ",
					"#Начните со здания на востоке!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowMainTargetDialog()
		{
			// Three steps with a change of speaker in the middle. Three waits make 9 s before the
			// hide.
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarMarkus, "#МАРКУС",
					"#Похоже, что при уничтожении генератора разрушаются и подключенные к нему здания!")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogView.NextCharacter(Sprites.AvatarAngelaRotrock, "#АНГЕЛА",
					"#Отлично! Теперь путь к нашей цели свободен!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(() =>
					CharacterDialogView.NextMessage(
						"#Приступите к выполнению основного задания! Необходимо уничтожить командный центр пришельцев!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowMarineDeadDialog()
		{
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Маркус убит!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowMissionTimeOutDialog()
		{
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время вышло!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowPlayerBaseDestroyedDialog()
		{
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ваша база уничтожена!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowVictory()
		{
			// Resolves after the victory box has been shown, clicked and hidden.
			return VictoryDialogBox.Show()
				.Then(VictoryDialogBox.WaitForClick)
				.Then(VictoryDialogBox.Hide);
		}

		public IPromise<DefeatResult> ShowDefeat()
		{
			DefeatDialogBox.Show();

			// Records which button was chosen, defaulting to Menu.
			DefeatResult result = DefeatResult.Menu;
			var deferred = new Deferred<DefeatResult>();

			var waitMenu = DefeatDialogBox.WaitForMenuClick();
			var waitRestart = DefeatDialogBox.WaitForRestartClick();

			// Each handler records its own choice in result, which the race chain passes on once
			// the box is hidden.
			waitMenu.Done(() => result = DefeatResult.Menu);
			waitRestart.Done(() => result = DefeatResult.Restart);

			// Race settles on whichever click comes first. The box then hides, and the deferred
			// resolves with the recorded result.
			Deferred.Race(waitMenu, waitRestart)
				.Then(DefeatDialogBox.Hide)
				.Done(() => deferred.Resolve(result));

			return deferred;
		}
		#endregion

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}

		/// <summary>
		/// Each Wait starts a fresh DialogTimer, so an earlier wait still completes.
		/// </summary>
		IPromise Wait(float seconds)
		{
			var deferred = new Deferred();
			DialogTimer = new TweenWait(seconds);
			DialogTimer.Duration = seconds;
			// The wait ignores Time.timeScale, so dialog waits still elapse when the time scale is
			// zero.
			DialogTimer.SetIsTimeScaleIndependent(true);
			DialogTimer.OnCompleted(tween => deferred.Resolve());
			DialogTimer.Play();

			// Callers get only the promise side, not the deferred.
			return deferred.Promise();
		}
	}
}
