/*
 * Plays the scripted dialogs and result screens for a mission. Each one is returned as a promise
 * that resolves once the player has clicked through and the box is hidden. Awake builds one
 * character box, one victory box and one defeat box under this transform, and it fetches the
 * sprites. Every Show method then chains Show, WaitForClick, in some cases NextMessage with a
 * second click, and Hide on one of those boxes. Callers can wait on the returned promise to resume
 * play after the dialog closes.
 */
#region

using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Mars.UI
{
    public class WinterFinalView : MonoBehaviour, IWinterFinalView
    {
        private IViewFactory ViewFactory;
        private IResourceManager ResourceManager;
        private IDefeatDialogBox DefeatDialogBox;
        private IVictoryDialogBox VictoryDialogBox;
        private ICharacterDialogBox CharacterDialogBox;
        private SpriteManager Sprites;

        /// <summary>
        /// Can be set from outside; nothing in this class reads it.
        /// </summary>
        public WinterFinalPresenter Presenter { get; set; }

        /// <summary>
        /// Must run before any Show method, since those methods use the boxes and sprites created
        /// here. The boxes are parented to this transform, so they appear inside this view.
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

        public IPromise ShowDestroyAlienTransportDialog()
        {
            // Single-message dialog: the promise resolves after one click, and then the box is
            // hidden.
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командир! Нужно уничтожить летающую пирамиду до того, как она окажется на нашей базе.")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowAlienTransportDestroyedDialog()
        {
            // Two-step dialog: after the first click, NextMessage changes the text in the same
            // box, a second click is awaited, and then the box hides. The lambda delays
            // NextMessage until the previous step has resolved.
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Пирамида уничтожена!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия выполнена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowHelicopterHeroDeadDialog()
        {
            // Uses the same two-click pattern, with the same second message that every hero-death,
            // timeout and base-destroyed dialog here uses; only the first text differs.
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

        public IPromise ShowPlayerBaseDestroyedDialog()
        {
            return CharacterDialogBox.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#База уничтожена!")
                .Then(CharacterDialogBox.WaitForClick)
                .Then(() => CharacterDialogBox.NextMessage("#Миссия провалена!"))
                .Then(CharacterDialogBox.WaitForClick)
                .Then(CharacterDialogBox.Hide);
        }

        public IPromise ShowVictory()
        {
            // Resolves after the victory box is clicked and hidden. No avatar or text is passed,
            // so the content comes from the box itself.
            return VictoryDialogBox.Show()
                .Then(VictoryDialogBox.WaitForClick)
                .Then(VictoryDialogBox.Hide);
        }

        public IPromise ShowDefeat()
        {
            // Waits for a menu click instead of a plain click, so it resolves only when the defeat
            // box reports that button.
            return DefeatDialogBox.Show()
                .Then(DefeatDialogBox.WaitForMenuClick)
                .Then(DefeatDialogBox.Hide);
        }
    }
}
