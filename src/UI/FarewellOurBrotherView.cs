/*
 * Presents a third mission's objectives, one-line character dialogs, and the victory and defeat
 * boxes. Awake fetches services from CompositionRoot and creates each widget under this transform,
 * so it must run first. Each dialog method opens a line with ShowAtLetterbox, waits DialogLifeTime
 * through Wait, then hides, returning a promise that settles after the hide. SetParent lets the
 * caller move the whole view under another transform.
 */
using UnityEngine;
using Evtebex.Utils;
using DaikonForge.Tween;
using Evtebex.Async;

namespace Mars.UI
{
	public class FarewellOurBrotherView : MonoBehaviour, IFarewellOurBrotherView
	{
		/// <summary>
		/// Five seconds per line here, so each dialog keeps the box open for at least 5 seconds.
		/// </summary>
		const float DialogLifeTime = 5;

		/// <summary>
		/// Timer of the latest dialog; Wait creates a fresh one on every call.
		/// </summary>
		TweenWait DialogTimer;
		IViewFactory ViewFactory;
		IResourceManager ResourceManager;
		IDefeatDialogBox DefeatDialogBox;
		IVictoryDialogBox VictoryDialogBox;
		ICharacterDialogBox CharacterDialogView;
		IObjectivesWidget ObjectivesWidget;
		SpriteManager Sprites;

		/// <summary>
		/// Set through ObjectivesWidget.Add's out parameter and read by the matching Remove; each
		/// holds 0 until its Add has run.
		/// </summary>
		int PickContainerObjectiveID;
		int DestroyBaseObjectiveID;

		/// <summary>
		/// Services are read before the factory calls that use ViewFactory.
		/// </summary>
		void Awake() {
			Sprites = CompositionRoot.GetSpriteManager();
			ViewFactory = CompositionRoot.GetViewFactory();
			ResourceManager = CompositionRoot.GetResourceManager();
			CharacterDialogView = ViewFactory.CreateCharacterDialogWidget(transform);
			VictoryDialogBox = ViewFactory.CreateVictoryDialogBox(transform);
			DefeatDialogBox = ViewFactory.CreateDefeatDialogBox(transform);
			ObjectivesWidget = ViewFactory.CreateObjectivesWidget(transform);
			// This timer is not played here; Wait replaces it before each countdown.
			DialogTimer = new TweenWait(DialogLifeTime);
		}

		public IPromise RemoveAllObjectives() {
			return ObjectivesWidget.RemoveAll();
		}

		/// <summary>
		/// A second Add overwrites the stored ID, so RemovePickContainerObjective then targets only
		/// the newer entry.
		/// </summary>
		public IPromise AddPickContainerObjective() {
			return ObjectivesWidget.Add("#ВСКРЫТЬ КОНТЕЙНЕР", out PickContainerObjectiveID);
		}

		public IPromise RemovePickContainerObjective() {
			return ObjectivesWidget.Remove(PickContainerObjectiveID);
		}

		public IPromise AddDestroyBaseObjective() {
			return ObjectivesWidget.Add("#УНИЧТОЖИТЬ ВРАЖЕСКИЙ КОМАНДНЫЙ ЦЕНТР", out DestroyBaseObjectiveID);
		}

		public IPromise RemoveDestroyBaseObjective() {
			return ObjectivesWidget.Remove(DestroyBaseObjectiveID);
		}

		/// <summary>
		/// Show, wait 5 seconds, hide; the returned promise settles only once Hide completes.
		/// </summary>
		public IPromise ShowGetBonusDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Необходимо забрать контейнер с информацией. Учтите что этот контейнер заблокирован. Его можно взять только используя ключ, выданный сержанту Райли.")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowBottleneckDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarMoritz, "#ГЕНЕРАЛ", "#Проход слишком узкий для танков, а авиации в этом секторе у нас нет. Придется использовать все возможности пехотных подразделений!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowRileyInComaDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Рядовой Рили получил серьезные повреждения! Мне пришлось ввести его в искусственную кому для того чтобы спасти ему жизнь.")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowDestroyAlienBaseDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Нам необходимо уничтожить базу противника!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowRileyDiedDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Рядовой Райли погиб!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowMarineDeadDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Маркус погиб!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowTankDeadDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Генерал погиб!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowTimeOutDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время вышло!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowAlienBaseDestroyedDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#База противника уничтожена!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		public IPromise ShowPlayerBaseDestroyedDialog() {
			return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ваша база уничтожена!")
				.Then(() => Wait(DialogLifeTime))
				.Then(CharacterDialogView.Hide);
		}

		/// <summary>
		/// Settles after the click and then the hide, in that order.
		/// </summary>
		public IPromise ShowVictory() {
			return VictoryDialogBox.Show().Then(VictoryDialogBox.WaitForClick).Then(VictoryDialogBox.Hide);
		}

		/// <summary>
		/// Show is not awaited; finish is returned at once and resolves later with the chosen
		/// DefeatResult.
		/// </summary>
		public IPromise<DefeatResult> ShowDefeat() {
			DefeatDialogBox.Show();

			var result = DefeatResult.Menu;
			var finish = new Deferred<DefeatResult>();

			var menuClick = DefeatDialogBox.WaitForMenuClick();
			var restartClick = DefeatDialogBox.WaitForRestartClick();

			// result starts as Menu, and each Done handler overwrites it with its own button's
			// value.
			menuClick.Done(() => result = DefeatResult.Menu);
			restartClick.Done(() => result = DefeatResult.Restart);

			// Race settles on the first click; finish is resolved after Hide completes, e.g. a
			// menu click yields DefeatResult.Menu.
			Deferred.Race(menuClick, restartClick)
				.Then(DefeatDialogBox.Hide)
				.Done(() => finish.Resolve(result));

			return finish;
		}

		/// <summary>
		/// With worldPositionStays false, the view keeps its local position, rotation and scale
		/// relative to the new parent.
		/// </summary>
		public void SetParent(Transform parent) {
			transform.SetParent(parent, false);
		}

		/// <summary>
		/// Each call makes a new, time-scale independent TweenWait whose completion callback
		/// resolves the deferred; Wait(5) resolves about 5 seconds after Play.
		/// </summary>
		IPromise Wait(float seconds) {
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
