/*
 * All that the tutorial shows is made once in Awake and kept in fields; the public methods only
 * forward to those objects. Most return the widget's promise, so the mission can wait for an
 * animation or a click. Dialogs and objectives sit under this view, but the hints sit on the UI
 * root's panels, so SetParent moves the former and not the hints.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars.UI
{
    /// <summary>
    /// View of the tutorial mission. Awake creates the character dialog, victory box and
    /// objectives widget under this transform, and the click and rectangle hints on the mission's
    /// panels, hidden. Each Add*Objective keeps the id it gets back for its Remove* call.
    /// </summary>
    public class TutorialView : MonoBehaviour, ITutorialView
    {
        /// <summary>
        /// Set only in Awake; a call made before Awake finds these null.
        /// </summary>
        private ICharacterDialogBox CharacterDialogWidget;
        private IVictoryDialogBox VictoryDialogBox;
        private IObjectivesWidget ObjectivesWidget;
        private ITutorialSingleAction LeftClickHint;
        private ITutorialSingleAction RightClickHint;
        private ITutorialSingleAction AttackClickHint;
        private ITutorialRectSelection RectSelectHint;
        /// <summary>
        /// Supplies the avatar that every dialog shows.
        /// </summary>
        private SpriteManager Sprites;
        /// <summary>
        /// One objective id per kind. Each starts at 0 until its Add runs. A second Add of the same
        /// kind overwrites the id, so Remove then reaches only the latest objective.
        /// </summary>
        private int SelectMarineObjectiveID;
        private int MoveMarineObjectiveID;
        private int SelectGroupObjectiveID;
        private int AttackEnemyObjectiveID;
        private int ClickPauseObjectiveID;

        private void Awake()
        {
            var viewFactory = CompositionRoot.GetViewFactory();
            var missionUIRoot = CompositionRoot.GetMissionUIRoot();
            Sprites = CompositionRoot.GetSpriteManager();

            CharacterDialogWidget = viewFactory.CreateCharacterDialogWidget(transform);
            VictoryDialogBox = viewFactory.CreateVictoryDialogBox(transform);
            ObjectivesWidget = viewFactory.CreateObjectivesWidget(transform);

            // Click hints point at world positions, so they live on the world panel.
            LeftClickHint = viewFactory.CreateLeftClickHint(missionUIRoot.WorldPanel);
            RightClickHint = viewFactory.CreateRightClickHint(missionUIRoot.WorldPanel);
            AttackClickHint = viewFactory.CreateAttackClickHint(missionUIRoot.WorldPanel);
            // The rectangle hint takes a Rect rather than a world position, and goes to the
            // tooltip panel.
            RectSelectHint = viewFactory.CreateRectSelection(missionUIRoot.TooltipPanel);
            // Hidden at once, so no hint appears until its Show call.
            LeftClickHint.Hide();
            RightClickHint.Hide();
            AttackClickHint.Hide();
            RectSelectHint.Hide();
        }

        /// <summary>
        /// The dialogs stay on screen; HideDialog closes them.
        /// </summary>
        public IPromise ShowPauseDialog()
        {
            // All five dialogs go to the same widget with the same avatar and title key; only the
            // message differs, and each is passed as it stands.
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Нажмите кнопку паузы, а затем продолжите игру.");
        }

        public IPromise ShowSelectMarineDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Выделите пехотинца, щелкнув по нему левой кнопкой мыши.");
        }

        public IPromise ShowMoveMarineDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Щелкните правой кнопкой мыши по отмеченной точке, чтобы отправить туда пехотинца.");
        }

        public IPromise ShowSelectGroupBySlideDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Выделите весь отряд рамкой, удерживая левую кнопку мыши.");
        }

        public IPromise ShowAttackEnemyDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Отправьте отряд в атаку на отмеченную точку, чтобы уничтожить противника.");
        }

        /// <summary>
        /// Resolves when the box's button is clicked; the box stays until HideVictory.
        /// </summary>
        public IPromise ShowVictory()
        {
            // Then starts WaitForClick only after the show promise resolves, so clicks are awaited
            // only once the box is shown.
            return VictoryDialogBox.Show().Then(VictoryDialogBox.WaitForClick);
        }

        public IPromise HideVictory()
        {
            return VictoryDialogBox.Hide();
        }

        public IPromise HideDialog()
        {
            return CharacterDialogWidget.Hide();
        }

        public IPromise AddSelectMarineObjective()
        {
            // The out id is written before Add returns, ahead of the promise, so Remove may be
            // called at once.
            return ObjectivesWidget.Add("#ВЫДЕЛИТЬ ПЕХОТИНЦА", out SelectMarineObjectiveID);
        }

        public IPromise RemoveSelectMarineObjective()
        {
            return ObjectivesWidget.Remove(SelectMarineObjectiveID);
        }

        public IPromise AddMoveMarineObjective()
        {
            return ObjectivesWidget.Add("#ПЕРЕМЕСТИТЬ ПЕХОТИНЦА", out MoveMarineObjectiveID);
        }

        public IPromise RemoveMoveMarineObjective()
        {
            return ObjectivesWidget.Remove(MoveMarineObjectiveID);
        }

        public IPromise AddSelectGroupObjective()
        {
            return ObjectivesWidget.Add("#ВЫДЕЛИТЬ ОТРЯД", out SelectGroupObjectiveID);
        }

        public IPromise RemoveSelectGroupObjective()
        {
            return ObjectivesWidget.Remove(SelectGroupObjectiveID);
        }

        public IPromise AddAttackEnemyObjective()
        {
            return ObjectivesWidget.Add("#АТАКОВАТЬ ПРОТИВНИКА", out AttackEnemyObjectiveID);
        }

        public IPromise RemoveAttackEnemyObjective()
        {
            return ObjectivesWidget.Remove(AttackEnemyObjectiveID);
        }

        public IPromise AddClickPauseObjective()
        {
            return ObjectivesWidget.Add("#НАЖАТЬ ПАУЗУ", out ClickPauseObjectiveID);
        }

        public IPromise RemoveClickPauseObjective()
        {
            return ObjectivesWidget.Remove(ClickPauseObjectiveID);
        }

        public void ShowLeftClickHint(Vector3 position)
        {
            // Returns nothing to wait on, unlike the dialog and objective methods.
            LeftClickHint.Show(position);
        }

        public void HideLeftClickHint()
        {
            LeftClickHint.Hide();
        }

        public void ShowRightClickHint(Vector3 position)
        {
            RightClickHint.Show(position);
        }

        public void HideRightClickHint()
        {
            RightClickHint.Hide();
        }

        public void ShowAttackClickHint(Vector3 position)
        {
            AttackClickHint.Show(position);
        }

        public void HideAttackClickHint()
        {
            AttackClickHint.Hide();
        }

        public void ShowRectSelectHint(Rect rect)
        {
            RectSelectHint.Show(rect);
        }

        public void HideRectSelectHint()
        {
            RectSelectHint.Hide();
        }

        public void SetParent(Transform parent)
        {
            // Passing false keeps the view's local position, rotation and scale under the new
            // parent.
            transform.SetParent(parent, false);
        }
    }
}
