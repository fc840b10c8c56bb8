/*
 * Plays the character dialogs and result screens for a mission. Each method returns a promise that
 * resolves only after the player clicks through and the box hides. Awake creates one character
 * box, one victory box and one defeat box under this transform, and it fetches the sprite set.
 * Each Show method chains calls on one of those boxes, so a caller can pause play until the
 * returned promise resolves. The character dialogs either close after one click or change their
 * content once and wait for a second click.
 */
#region

using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Mars.UI
{
    public class WinterNightsView : MonoBehaviour, IWinterNightsView
    {
        private IViewFactory ViewFactory;
        private IResourceManager ResourceManager;
        private IDefeatDialogBox DefeatDialogBox;
        private IVictoryDialogBox VictoryDialogBox;
        private ICharacterDialogBox CharacterDialogBox;
        private SpriteManager Sprites;

        /// <summary>
        /// Must run before any Show method; it creates the three boxes under this transform and
        /// fetches the sprite set they use.
        /// </summary>
        private void Awake()
        {
            ViewFactory = CompositionRoot.GetViewFactory();
            ResourceManager = CompositionRoot.GetResourceManager();
            CharacterDialogBox = ViewFactory.CreateCharacterDialogBox(transform);
            VictoryDialogBox = ViewFactory.CreateVictoryDialogBox(transform);
            DefeatDialogBox = ViewFactory.CreateDefeatDialogBox(transform);
            Sprites = CompositionRoot.GetSpriteManager ();
        }

        public IPromise ShowDefenseBaseDialog()
        {
            // Opens the box with the adjutant avatar and name, waits for one click, then hides it.
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командование поставило задачу уничтожить противника в этом секторе! Вы должны отбивать атаки врага и уничтожить все его базы.")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowAffirmativeDialog()
        {
            // Uses the Markus avatar instead of the adjutant, which makes this the only
            // single-message dialog here spoken by another character.
            return CharacterDialogBox.Show(Sprites.AvatarMarkus, "#МАРКУС", "#Приступаем к выполнению задачи!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowAlienBaseDestroyedDialog()
        {
            // NextCharacter replaces the avatar, name and text in the same box between the two
            // clicks, so the reply comes from a second speaker without reopening the box.
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Все базы противника уничтожены!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Мы справились!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowPlayerBaseDestroyedDialog()
        {
            // NextMessage receives only text, unlike NextCharacter, so the speaker arguments from
            // Show are not passed again before the second click.
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Наша база уничтожена!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия провалена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowHelicopterHeroDeadDialog()
        {
            // The hero-death, timeout and base-destroyed dialogs all share this shape and second
            // message and differ only in their first text.
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ангела погибла!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия провалена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowTankHeroDeadDialog()
        {
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Генерал погиб!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия провалена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowMarineHeroDeadDialog()
        {
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Маркус погиб!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия провалена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowMechHeroDeadDialog()
        {
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Райли погиб!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия провалена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowTimeOutDialog()
        {
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время вышло!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия провалена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowVictory()
        {
            // The victory box takes no content arguments, and the chain resolves once it is
            // clicked and hidden.
            return VictoryDialogBox.Show()
                .Then(VictoryDialogBox.WaitForClick)
                .Then(VictoryDialogBox.Hide);
        }

        public IPromise ShowDefeat()
        {
            // Resolves only after the defeat box's menu button is clicked, not on any click.
            return DefeatDialogBox.Show()
                .Then(DefeatDialogBox.WaitForMenuClick)
                .Then(DefeatDialogBox.Hide);
        }
    }
}
