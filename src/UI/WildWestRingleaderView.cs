/*
 * Shows the ringleader mission's dialogs and result screens, each as a promise that settles when
 * the player has clicked through it. Awake gets services from CompositionRoot and builds the
 * character, victory and defeat boxes under this object. Every dialog chains Show and
 * WaitForClick, adds a NextCharacter or NextMessage step and another WaitForClick for each further
 * line, and ends with Hide. Progress therefore depends on the player's clicks rather than on
 * timers. WildWestRingleaderPresenter assigns Presenter and calls these methods from mission
 * events.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UI
{
	public class WildWestRingleaderView : MonoBehaviour, IWildWestRingleaderView
	{
        /// <summary>
        /// Set by WildWestRingleaderPresenter right after it instantiates this view.
        /// </summary>
        public WildWestRingleaderPresenter Presenter { get; set; }
        IViewFactory ViewFactory;
        IResourceManager ResourceManager;

        IDefeatDialogBox DefeatDialogBox;
        IVictoryDialogBox VictoryDialogBox;

        ICharacterDialogBox CharacterDialogBox;
        SpriteManager Sprites;

		void Awake()
		{
            ViewFactory = CompositionRoot.GetViewFactory();
            ResourceManager = CompositionRoot.GetResourceManager();

            // The character box comes from CreateCharacterDialogBox, not
            // CreateCharacterDialogWidget as in the other views.
            CharacterDialogBox = ViewFactory.CreateCharacterDialogBox(transform);

            VictoryDialogBox = ViewFactory.CreateVictoryDialogBox(transform);
            DefeatDialogBox = ViewFactory.CreateDefeatDialogBox(transform);
			Sprites = CompositionRoot.GetSpriteManager();
		}

		public IPromise ShowGrabGreenContainerDialog() {
		    // WaitForClick is passed as a method group, so the box starts waiting only once Show
		    // has settled. The NextCharacter step needs a lambda because it takes arguments.
		    return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командир! Нам нужно захватить зеленый контейнер - там хранится силовой блок пришельцев.")
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Так точно, приступаем!"))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(CharacterDialogBox.Hide);
		}

		public IPromise ShowGrabBlueContainerDialog() {
		    // Same chain as the green-container dialog with a different first line: two clicks,
		    // then Hide.
		    return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командир! Нам нужно захватить синий контейнер - там хранится силовой блок пришельцев.")
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Так точно, приступаем!"))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(CharacterDialogBox.Hide);
		}

		public IPromise ShowLeaderComeDialog() {
		    // Two lines, so the player clicks twice before the box hides and the promise settles.
		    return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Захват силовых блоков позволил выманить Вожака пришельцев к нашему отряду. Командование дает сигнал к началу операции.")
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Отлично! Начинаем охоту!"))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(CharacterDialogBox.Hide);
		}

		public IPromise ShowLeaderDeadDialog() {
		    // Three speakers, each needing a click: Show plus two NextCharacter steps, so three
		    // clicks before Hide.
		    return CharacterDialogBox.Show(Sprites.AvatarAngelaRotrock, "#АНГЕЛА", "#Эй! Мы раздавили этого червяка!")
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Ред-6 вызывает Штаб! Вожак уничтожен, ждем дальнейших указаний."))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextCharacter(Sprites.AvatarMoritz, "#ГЕНЕРАЛ", "#Вас понял Ред-6. Отличная работа, сворачивайте операцию, до встречи на базе!"))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(CharacterDialogBox.Hide);
		}

		public IPromise ShowMarineHeroDeadDialog() {
		    // The first click moves on to the follow-up text from NextMessage. The second click
		    // lets the box hide.
		    return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Маркус убит!")
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextMessage("#Миссия провалена!"))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(CharacterDialogBox.Hide);
		}

		public IPromise ShowHelicopterHeroDeadDialog() {
		    return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ангела убита!")
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextMessage("#Миссия провалена!"))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(CharacterDialogBox.Hide);
		}

		public IPromise ShowPlayerBaseDestroyedDialog() {
		    // Same two-click pattern as the hero-death dialogs, with a different first line.
		    return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ваша база уничтожена!")
				.Then(CharacterDialogBox.WaitForClick)
				.Then(()=>CharacterDialogBox.NextMessage("#Миссия провалена!"))
				.Then(CharacterDialogBox.WaitForClick)
				.Then(CharacterDialogBox.Hide);
		}

        public IPromise ShowVictory()
        {
            // Settles after the player clicks the victory box and it has hidden.
            return VictoryDialogBox.Show()
                .Then(VictoryDialogBox.WaitForClick)
                .Then(VictoryDialogBox.Hide);
        }

        public IPromise ShowDefeat()
        {
            // Waits on the menu button only and returns a plain promise, so no choice is reported
            // to the caller.
            return DefeatDialogBox.Show()
                .Then(DefeatDialogBox.WaitForMenuClick)
                .Then(DefeatDialogBox.Hide);
        }
	}
}
