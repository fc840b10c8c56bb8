/*
 * Presents one mission's objectives, character dialogs, and victory and defeat boxes as promises.
 * Awake builds every widget through the view factory as a child of this object. The objective
 * methods keep the ID that each Add returns so the matching Remove can find the entry. Each dialog
 * sequence shows a first line, waits 4 s, shows any further lines with their own waits, and ends
 * with Hide. The caller's promise therefore settles only when the whole conversation has closed.
 * ShowDefeat turns the first button click on the defeat box into a DefeatResult.
 */
using System.Collections.Generic;
using UnityEngine;
using Evtebex.Async;
using DaikonForge.Tween;
using Evtebex.Utils;
using UnityEngine.UI;

namespace Mars.UI {
    public class DesertGhostViewPC : MonoBehaviour, IDesertGhostViewPC {
        /// <summary>
        /// Seconds each dialog line stays on screen before the next line or the hide.
        /// </summary>
        private const float DialogLifeTime = 4;

        private IViewFactory ViewFactory;
        private IResourceManager ResourceManager;
        private IDefeatDialogBox DefeatDialogBox;
        private IVictoryDialogBox VictoryDialogBox;
        private ICharacterDialogBox CharacterDialogView;
        private SpriteManager Sprites;
        private IObjectivesWidget ObjectivesWidget;
        /// <summary>
        /// Created in Awake. Each Wait replaces it with its own timer, so overlapping dialog
        /// sequences keep their own waits.
        /// </summary>
        private TweenWait DialogTimer;

        /// <summary>
        /// Both are written through the out parameter of ObjectivesWidget.Add. A second Add of the
        /// same kind overwrites the stored ID, so only the most recent objective of that kind can
        /// be removed. A Remove before any Add passes 0.
        /// </summary>
        private int PickContainerObjectiveID;
        private int DestroyGhostObjectiveID;

        /// <summary>
        /// Every widget is created under this transform, so SetParent moves them all together.
        /// </summary>
        private void Awake() {
            ViewFactory = CompositionRoot.GetViewFactory();
            ResourceManager = CompositionRoot.GetResourceManager();
            CharacterDialogView = ViewFactory.CreateCharacterDialogWidget(transform);
            VictoryDialogBox = ViewFactory.CreateVictoryDialogBox(transform);
            DefeatDialogBox = ViewFactory.CreateDefeatDialogBox(transform);
            ObjectivesWidget = ViewFactory.CreateObjectivesWidget(transform);
            DialogTimer = new TweenWait(DialogLifeTime);
            Sprites = CompositionRoot.GetSpriteManager();
        }

        public IPromise RemoveAllObjectives() {
            return ObjectivesWidget.RemoveAll();
        }

        /// <summary>
        /// The label text is passed to the widget exactly as written, including its leading #.
        /// </summary>
        public IPromise AddPickContainerObjective() {
            return ObjectivesWidget.Add("#ВЗЯТЬ КОНТЕЙНЕР", out PickContainerObjectiveID);
        }

        public IPromise RemovePickContainerObjective() {
            return ObjectivesWidget.Remove(PickContainerObjectiveID);
        }

        public IPromise AddDestroyGhostObjective() {
            return ObjectivesWidget.Add("#УНИЧТОЖИТЬ ПРИЗРАКА", out DestroyGhostObjectiveID);
        }

        public IPromise RemoveDestroyGhostObjective() {
            return ObjectivesWidget.Remove(DestroyGhostObjectiveID);
        }

        /// <summary>
        /// This opening line uses ShowAtLetterbox, while several later sequences open with Show. In
        /// both cases a 4 s Wait holds the line before Hide.
        /// </summary>
        public IPromise ShowPickContainersDialog() {
            return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командование поставило задачу забрать контейнер, находящихся в этом секторе, подавив сопротивление противника.")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        public IPromise ShowDestroyGhostDialog() {
            return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Обратите внимание на  необычный тяжелый юнит противника, очень напоминающий наши механоиды - его надо уничтожить в первую очередь!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        public IPromise ShowGhostBreakedDialog() {
            return CharacterDialogView.Show(Sprites.AvatarMarkus, "#МАРКУС", "#Адьютант! Мы повредили механоид, но с ним происходит что-то странное!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        public IPromise ShowPyramidDialog() {
            return CharacterDialogView.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Обнаружен крупный летающий объект, перемещающийся в нашу сторону!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        /// <summary>
        /// NextCharacter changes the speaker and text inside the open dialog instead of hiding it.
        /// The two waits hold the dialog for at least 8 s in total.
        /// </summary>
        public IPromise ShowPyramidCarryGhostDialog() {
            return CharacterDialogView.Show(Sprites.AvatarMarkus, "#МАРКУС", "#Эта штука просто перенесла его по воздуху!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командир! Атакуйте противника и уничтожьте механоид!");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        /// <summary>
        /// Follows the same shape as the previous sequence: two speakers, two 4 s waits, then Hide.
        /// </summary>
        public IPromise ShowGetMoreInfoDialog() {
            return CharacterDialogView.Show(Sprites.AvatarMarkus, "#МАРКУС", "#Опять видим пирамиду, робот противника перешел в защитный режим, наше оружие на него не действует!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Командир! Я вскрываю сенсорную сеть противника, сейчас мы получим больше информации о пирамиде и механоиде. Продолжайте атаку!");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        /// <summary>
        /// NextMessage keeps the current speaker and replaces only the text. Four lines, each
        /// followed by a 4 s Wait, keep the dialog open for at least 16 s.
        /// </summary>
        public IPromise ShowTakeOrangeContainerDialog() {
            return CharacterDialogView.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Похоже пирамида это что-то вроде автономного ремонтного блока их робота. Пока она действует уничтожить его мы не сможем.")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextMessage("#Но мне удалось выяснить, что важные для нас сведения хранятся в оранжевом контейнере, который сейчас охраняет робот.");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextMessage("#Командир! Атакуйте противника и заберите оранжевый контейнер!");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Приступаем к выполнению задачи!");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        /// <summary>
        /// Six lines across three speakers, each followed by a 4 s Wait, so at least 24 s pass
        /// before Hide closes the dialog.
        /// </summary>
        public IPromise ShowFinalDialog() {
            return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Разблокирую информационный модель контейнера...")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#К нам подключается генерал Мориц!");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarMoritz, "#ГЕНЕРАЛ", "#Здравия желаю. Доложите обстановку!");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Я закончил расшифровку данных. Обнаружены координаты базы, с которой прилетела пирамида. По косвенным данным это центр биомеханических разработок и расположен он в квадрате R-710.");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarMoritz, "#ГЕНЕРАЛ", "#От всего Сопротивления выражаю вам благодарность за выполнение этой миссии. Координаты центра биомеханической разработки противника мы искали не один месяц!");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(() => {
                    return CharacterDialogView.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Ну что, скоро наведаемся навестить нашего нового друга?");
                })
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        /// <summary>
        /// The four loss dialogs share one shape: a letterboxed line, a 4 s wait, then Hide.
        /// </summary>
        public IPromise ShowHelicopterDeadDialog() {
            return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ангела погибла!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        public IPromise ShowMarineDeadDialog() {
            return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Маркус погиб!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        public IPromise ShowPlayerBaseDestroyedDialog() {
            return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ваша база уничтожена!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        public IPromise ShowMissionTimeOutDialog() {
            return CharacterDialogView.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время вышло!")
                .Then(() => {
                    return Wait(DialogLifeTime);
                })
                .Then(CharacterDialogView.Hide);
        }

        /// <summary>
        /// The click wait starts only after Show has resolved, and Hide runs only after the click.
        /// </summary>
        public IPromise ShowVictory() {
            return VictoryDialogBox.Show()
                .Then(VictoryDialogBox.WaitForClick)
                .Then(VictoryDialogBox.Hide);
        }

        /// <summary>
        /// The show animation is not awaited, so both click listeners attach at once. result starts
        /// as Menu and is overwritten if the Restart promise resolves. DefeatDialogBox's click
        /// handler clears both buttons, so only one of the two promises can resolve. Race settles
        /// on that click and Hide runs. Only after Hide does the returned deferred resolve with the
        /// stored result.
        /// </summary>
        public IPromise<DefeatResult> ShowDefeat() {
            DefeatDialogBox.Show();
            var result = DefeatResult.Menu;
            var deferred = new Deferred<DefeatResult>();
            var menu = DefeatDialogBox.WaitForMenuClick();
            var restart = DefeatDialogBox.WaitForRestartClick();
            menu.Done(() => result = DefeatResult.Menu);
            restart.Done(() => result = DefeatResult.Restart);
            Deferred.Race(menu, restart)
                .Then(DefeatDialogBox.Hide)
                .Done(() => {
                    deferred.Resolve(result);
                });
            return deferred;
        }

        /// <summary>
        /// Passing false keeps the local position, rotation and scale, so the layout relative to
        /// the new parent is unchanged.
        /// </summary>
        public void SetParent(Transform parent) {
            transform.SetParent(parent, false);
        }

        /// <summary>
        /// A fresh timer per call lets waits from different sequences run side by side. Time-scale
        /// independence lets dialogs advance while the game is paused.
        /// </summary>
        private IPromise Wait(float seconds) {
            var deferred = new Deferred();
            // Replacing the field does not stop an earlier timer. Each earlier completion callback
            // still resolves the deferred it captured.
            DialogTimer = new TweenWait(seconds);
            DialogTimer.Duration = seconds;
            DialogTimer.SetIsTimeScaleIndependent(true);
            // The next step of a sequence starts only from this completion callback, so every line
            // waits the full duration.
            DialogTimer.OnCompleted(tween => {
                deferred.Resolve();
            });
            DialogTimer.Play();
            return deferred.Promise();
        }
    }
}
