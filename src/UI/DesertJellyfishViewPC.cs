/*
 * Drives one mission's on-screen feedback: objective entries, scripted character dialogs, a record
 * panel, and the victory and defeat boxes. Awake fetches shared services from CompositionRoot and
 * builds each widget under this object's transform, so it has to run before any other method. Most
 * dialog methods chain promises on the one character widget: show a line, pause through Wait,
 * switch speaker with NextCharacter, and finally hide. The returned promise settles only after
 * that hide.
 */
using UnityEngine;
using DaikonForge.Tween;
using Evtebex.Utils;
using Evtebex.Async;

namespace Mars.UI
{
	public class DesertJellyfishViewPC : MonoBehaviour, IDesertJellyfishViewPC
	{
		/// <summary>
		/// Seconds each dialog line stays up before the chain moves on; three lines at this value
		/// hold the widget for at least 9 seconds.
		/// </summary>
		const float DialogLifeTime = 3;

		/// <summary>
		/// Timer of the most recent dialog wait; each wait gets its own, so waits may overlap.
		/// </summary>
		TweenWait DialogTimer;
		IViewFactory ViewFactory;
		IResourceManager ResourceManager;
		IDefeatDialogBox DefeatDialogBox;
		IVictoryDialogBox VictoryDialogBox;
		ICharacterDialogBox CharacterDialogWidget;
		MissionUIRoot MissionUIRoot;
		IObjectivesWidget ObjectivesWidget;
		SpriteManager Sprites;

		/// <summary>
		/// Both IDs are written by ObjectivesWidget.Add through its out parameter; until the
		/// matching Add runs they hold the default 0, and that is what Remove receives.
		/// </summary>
		int DestroyGhostObjectiveID;
		int PickUpContainersObjectiveID;

		/// <summary>
		/// Services are read first because the factory calls that follow depend on ViewFactory;
		/// each created widget is parented to this transform.
		/// </summary>
		void Awake() {
			Sprites = CompositionRoot.GetSpriteManager();
			ViewFactory = CompositionRoot.GetViewFactory();
			MissionUIRoot = CompositionRoot.GetMissionUIRoot();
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

		/// <summary>
		/// Add returns a promise and writes the new entry's ID into the field; a second call
		/// overwrites it, so only the later entry is reachable through
		/// RemovePickAllContainersObjective.
		/// </summary>
		public IPromise AddPickAllContainersObjective() {
			return ObjectivesWidget.Add("#ВЗЯТЬ ВСЕ КОНТЕЙНЕРЫ", out PickUpContainersObjectiveID);
		}

		public IPromise RemovePickAllContainersObjective() {
			return ObjectivesWidget.Remove(PickUpContainersObjectiveID);
		}

		public IPromise AddDestroyGhostObjective() {
			return ObjectivesWidget.Add("#УНИЧТОЖИТЬ ПРИЗРАКА", out DestroyGhostObjectiveID);
		}

		public IPromise RemoveDestroyGhostObjective() {
			return ObjectivesWidget.Remove(DestroyGhostObjectiveID);
		}

		/// <summary>
		/// Unlike the other dialogs, this chain neither waits nor hides: the promise settles once
		/// the line is shown, and the box stays open until HideDialog is called.
		/// </summary>
		public IPromise ShowDeactivatePoint1Dialog() {
			return CharacterDialogWidget
				.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командир, занимайте области около контейнеров. Там располагаются контрольные пункты охранной системы лаборатории - их необходимо деактивировать.");
		}

		/// <summary>
		/// Single-line pattern: show, wait DialogLifeTime, hide; the caller's promise resolves at
		/// least 3 seconds after the line appears.
		/// </summary>
		public IPromise ShowRileyReadyDialog() {
			return CharacterDialogWidget
				.ShowAtLetterbox(Sprites.AvatarRileyMech, "#РАЙЛИ", "#Все системы работают нормально. Рад вас снова видеть, друзья! Готов приступить к выполнению задания.")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowDeactivatePoint2Dialog() {
			return CharacterDialogWidget
				 .Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Отлично, контрольный пункт деактивирован!")
				 .Then(() => Wait(DialogLifeTime))
				 .Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowDeactivatePoint3Dialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Отлично, контрольный пункт деактивирован!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		/// <summary>
		/// Five speakers in turn, each followed by a 3 second wait, so at least 15 seconds pass
		/// before Hide; each NextCharacter starts only after the previous wait resolves.
		/// </summary>
		public IPromise ShowBarrierDeactivatedDialog() {
			return CharacterDialogWidget
				.ShowAtLetterbox(Sprites.AvatarMarkus, "#МАРКУС", "#Третий контрольный пункт деактивирован! Что-то происходит...")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Наблюдаю сильную электромагнитную активность..."))
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Черт, они поднимают защитный барьер!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Вижу неавторизованное подключение к нашей сети!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarGhost, "#ПРИЗРАК", "#Ха-ха-ха-ха! Это не так просто оказалось, да?"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowDestroyGhostDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarMarkus, "#МАРКУС", "#Мы не можем преодолеть барьер из-за сильного инфразвукового сигнала.")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Райли, тебе нужно будет пройти через инфразвуковой барьер к лаборатории и уничтожить находящегося внутри робота противника."))
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarGhost, "#ПРИЗРАК", "#Иди сюда, я жду! Попробуй победить меня в бою один на один! Или боишься?"))
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarRileyMech, "#РАЙЛИ", "#Рано радуешься, ублюдок, я иду!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowGhostAttackDialog() {
			return CharacterDialogWidget
				.ShowAtLetterbox(Sprites.AvatarRileyMech, "#РАЙЛИ", "#Ну что, крошка, потанцуем?!")
				.Then(() => Wait(DialogLifeTime))
				.Then(() => CharacterDialogWidget.NextCharacter(Sprites.AvatarGhost, "#ПРИЗРАК", "#Я отправлю тебя на тот свет еще раз!"))
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowPlayerBaseDestroyedDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#База уничтожена!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowMarineDeadDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Маркус погиб!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowMechDeadDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Райли погиб!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowMissionCompleteDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Миссия выполнена!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		public IPromise ShowTimeOutDialog() {
			return CharacterDialogWidget
				.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время истекло!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogWidget.Hide);
		}

		/// <summary>
		/// Runs synchronously and returns no promise. SetParent with worldPositionStays false keeps
		/// the prefab's local layout under HUDPanel, and SetAsFirstSibling puts it first among
		/// HUDPanel's children, so Unity UI draws it beneath them.
		/// </summary>
		public void ShowRecordPanel() {
			GameObject recordPanel = ResourceManager.CreatePrefabInstance<Widgets>(Widgets.RecordPanel);
			recordPanel.transform.SetParent(MissionUIRoot.HUDPanel, false);
			recordPanel.transform.SetAsFirstSibling();
		}

		/// <summary>
		/// Each step starts after the previous one resolves, so this settles only after a click and
		/// the hide.
		/// </summary>
		public IPromise ShowVictory() {
			return VictoryDialogBox.Show().Then(VictoryDialogBox.WaitForClick).Then(VictoryDialogBox.Hide);
		}

		/// <summary>
		/// Show is not awaited, so both click waits are created at once; the caller gets finish,
		/// which resolves later with a DefeatResult.
		/// </summary>
		public IPromise<DefeatResult> ShowDefeat() {
			DefeatDialogBox.Show();

			var result = DefeatResult.Menu;
			var finish = new Deferred<DefeatResult>();

			var menuClick = DefeatDialogBox.WaitForMenuClick();
			var restartClick = DefeatDialogBox.WaitForRestartClick();

			// Each handler records which button fired; result starts as Menu, so Menu is what gets
			// reported if neither handler has run when finish is resolved.
			menuClick.Done(() => result = DefeatResult.Menu);
			restartClick.Done(() => result = DefeatResult.Restart);

			// Race settles on the first click; finish is resolved only after Hide completes, e.g.
			// a restart click makes it resolve with DefeatResult.Restart.
			Deferred.Race(menuClick, restartClick)
				.Then(DefeatDialogBox.Hide)
				.Done(() => finish.Resolve(result));

			return finish;
		}

		/// <summary>
		/// Closes the character box directly, including the dialog that ShowDeactivatePoint1Dialog
		/// leaves open.
		/// </summary>
		public IPromise HideDialog()
		{
			return CharacterDialogWidget.Hide();
		}

		/// <summary>
		/// Turns a tween into a promise: the deferred resolves from the tween's completion
		/// callback, and the tween is marked time-scale independent, so Wait(3) resolves about 3
		/// seconds after Play.
		/// </summary>
		IPromise Wait(float seconds) {
			Deferred deferred = new Deferred();

			// A fresh timer lets an earlier wait keep running and resolve on its own.
			DialogTimer = new TweenWait(seconds);
			DialogTimer.Duration = seconds;
			DialogTimer.SetIsTimeScaleIndependent(true);
			DialogTimer.OnCompleted(delegate(TweenBase tween){ deferred.Resolve(); });
			DialogTimer.Play();

			return deferred.Promise();
		}
	}
}
