/*
 * Presents a second mission's objectives, scripted character dialogs, and the victory and defeat
 * boxes. Awake resolves services from CompositionRoot and builds each widget beneath this
 * transform, so it must run before any public call. Dialog methods chain promises: a line is
 * shown, Wait pauses, NextCharacter brings in the next speaker, and the box is hidden at the end.
 * Callers can sequence mission events on the returned promise, and stored objective IDs let each
 * Remove target the entry its Add created.
 */
using UnityEngine;
using DaikonForge.Tween;
using Evtebex.Utils;
using Evtebex.Async;

namespace Mars.UI
{
	public class DesertKnightViewPC : MonoBehaviour, IDesertKnightViewPC
	{
		/// <summary>
		/// Seconds per dialog line; ShowCaptureLaboratoryDialog doubles it for its long opening
		/// line.
		/// </summary>
		const float DialogLifeTime = 3;

		IViewFactory ViewFactory;
		IResourceManager ResourceManager;
		IDefeatDialogBox DefeatDialogBox;
		IVictoryDialogBox VictoryDialogBox;
		ICharacterDialogBox CharacterDialogWidget;
		IObjectivesWidget ObjectivesWidget;
		SpriteManager Sprites;
		/// <summary>
		/// Most recent dialog wait; each Wait starts a fresh timer, so earlier waits still complete.
		/// </summary>
		TweenWait DialogTimer;

		/// <summary>
		/// Written by ObjectivesWidget.Add through its out parameter; both hold 0 until their Add
		/// runs, and a repeat Add replaces the stored ID.
		/// </summary>
		int CaptureLaboratoryObjectiveID;
		int DestroyEnemyBaseObjectiveID;

		/// <summary>
		/// Services come first, since the factory calls that follow use ViewFactory.
		/// </summary>
		void Awake() {
			Sprites = CompositionRoot.GetSpriteManager();
			ViewFactory = CompositionRoot.GetViewFactory();
			ResourceManager = CompositionRoot.GetResourceManager();
			CharacterDialogWidget = ViewFactory.CreateCharacterDialogWidget(transform);
			VictoryDialogBox = ViewFactory.CreateVictoryDialogBox(transform);
			DefeatDialogBox = ViewFactory.CreateDefeatDialogBox(transform);
			ObjectivesWidget = ViewFactory.CreateObjectivesWidget(transform);
			DialogTimer = new TweenWait(DialogLifeTime);
		}

		public IPromise RemoveAllObjectives() {
			return ObjectivesWidget.RemoveAll();
		}

		public IPromise AddCaptureLaboratoryObjective() {
			return ObjectivesWidget.Add("#ЗАХВАТИТЬ ЛАБОРАТОРИЮ", out CaptureLaboratoryObjectiveID);
		}

		public IPromise RemoveCaptureLaboratoryObjective() {
			return ObjectivesWidget.Remove(CaptureLaboratoryObjectiveID);
		}

		public IPromise AddDestroyEnemyBaseObjective() {
			return ObjectivesWidget.Add("#УНИЧТОЖИТЬ ВРАЖЕСКИЙ КОМАНДНЫЙ ЦЕНТР", out DestroyEnemyBaseObjectiveID);
		}

		public IPromise RemoveDestroyEnemyBaseObjective() {
			return ObjectivesWidget.Remove(DestroyEnemyBaseObjectiveID);
		}

		/// <summary>
		/// The first line waits 2 * 3 = 6 seconds and Markus's reply waits 3 more, so at least 9
		/// seconds pass before Hide.
		/// </summary>
		public IPromise ShowCaptureLaboratoryDialog() {
			return CharacterDialogWidget
				.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Наша цель - здание в центре охраняемого периметра. Это лаборатория где велись разработки в области биомеханики. Здание перейдет под наш контроль когда в его зоне не будет войск противника!")
				.Then(() => Wait(2 * DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Вас понял, приступаю к выполнению задания!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		/// <summary>
		/// Three lines at 3 seconds each keep the box up for at least 9 seconds; each NextCharacter
		/// call starts only after the previous wait resolves.
		/// </summary>
		public IPromise ShowBuildTurretsDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Мне удалось взломать защитную систему объекта. Вы сможете активировать защитные турели периметра и использовать их для обороны позиции.")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Отлично, это поможет нам продержаться!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Учтите, что противник также имеет доступ к системе и часть турелей могут находиться под его контролем!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowAttackAlienBaseDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Противник готовит контратаку со своей базы! Необходимо уничтожить все войска противника в этом секторе!")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Так точно, выдвигаемся!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		/// <summary>
		/// Opens with ShowAtLetterbox, then follows the same three-line, 9 second pattern.
		/// </summary>
		public IPromise ShowRileyRessurectionDialog() {
			return CharacterDialogWidget
				.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#В лаборатории обнаружено оборудование для биомеханических исследований. Похоже, противник пытался создать из людей и роботов боевые механизмы.")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Мы можем использовать это оборудование для того чтобы спасти Райли?"))
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Думаю, да. Я распоряжусь чтобы его доставили в этот сектор как можно скорее!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		/// <summary>
		/// The single-line outcome dialogs all show, wait 3 seconds and hide; the promise resolves
		/// after the hide.
		/// </summary>
		public IPromise ShowMarineDeadDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Герой убит!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowPlayerBaseDestroyedDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Наша база уничтожена!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowLaboratoryDestroyedDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Лаборатория уничтожена!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowMissionTimeOutDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время истекло!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		/// <summary>
		/// Resolves only after the player clicks and the box has hidden.
		/// </summary>
		public IPromise ShowVictory() {
			return VictoryDialogBox.Show().Then(VictoryDialogBox.WaitForClick).Then(VictoryDialogBox.Hide);
		}

		/// <summary>
		/// Show is not awaited; both click waits start immediately, and finish is returned before
		/// either click.
		/// </summary>
		public IPromise<DefeatResult> ShowDefeat() {
			DefeatDialogBox.Show();

			var result = DefeatResult.Menu;
			var finish = new Deferred<DefeatResult>();

			var menuClick = DefeatDialogBox.WaitForMenuClick();
			var restartClick = DefeatDialogBox.WaitForRestartClick();

			// Each Done handler records its own button; result starts as Menu, so that is the
			// value if no handler has run when finish resolves.
			menuClick.Done(() => result = DefeatResult.Menu);
			restartClick.Done(() => result = DefeatResult.Restart);

			// Race settles on the first click, then Hide runs, and finish is resolved only after
			// Hide completes; pressing restart yields DefeatResult.Restart.
			Deferred.Race(menuClick, restartClick)
				.Then(DefeatDialogBox.Hide)
				.Done(() => finish.Resolve(result));

			return finish;
		}

		/// <summary>
		/// Wraps a fresh, time-scale independent TweenWait in a deferred that resolves from the
		/// tween's completion callback; Wait(6) resolves about 6 seconds after Play.
		/// </summary>
		private IPromise Wait(float seconds) {
			Deferred deferred = new Deferred();

			DialogTimer = new TweenWait(seconds);
			DialogTimer.Duration = seconds;
			DialogTimer.SetIsTimeScaleIndependent(true);
			DialogTimer.OnCompleted(delegate(TweenBase tween){ deferred.Resolve(); });
			DialogTimer.Play();

			return deferred.Promise();
		}
	}
}
