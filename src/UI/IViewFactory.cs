/*
 * Factory for UI pieces. Each Create method takes the parent transform and returns a view, widget,
 * dialog box, tutorial hint or button. Most return types are interfaces, but the skip-briefing and
 * loading-continue buttons are Unity UI Buttons, and the pause message is a MessageView.
 */
using Evtebex.Async;

using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
    public interface IViewFactory
    {
        IHUDView CreateHUDView(Transform parent);
        IMainMenuView CreateMainMenuView(Transform parent);
        IGameSettingsView CreateGameSettingsView(Transform parent);
        /// <summary>
        /// The pause variant returns the same IGameSettingsView type as CreateGameSettingsView.
        /// </summary>
        IGameSettingsView CreatePauseGameSettingsView(Transform parent);
        IPauseMenuView CreatePauseMenuView(Transform parent);
        IHeroesMonitorView CreateHeroesMonitorView(Transform parent);
        ICharacterDialogBox CreateCharacterDialogWidget(Transform parent);
        /// <summary>
        /// Marked Obsolete, so calls produce a compiler warning. CreateCharacterDialogWidget
        /// returns the same ICharacterDialogBox type.
        /// </summary>
        [System.Obsolete]
        ICharacterDialogBox CreateCharacterDialogBox(Transform parent);
        IVictoryDialogBox CreateVictoryDialogBox(Transform parent);
        IDefeatDialogBox CreateDefeatDialogBox(Transform parent);
        /// <summary>
        /// The three click-hint methods return ITutorialSingleAction, the same type as
        /// CreateSingleAction.
        /// </summary>
        ITutorialSingleAction CreateLeftClickHint(Transform parent);
        ITutorialSingleAction CreateRightClickHint(Transform parent);
        ITutorialSingleAction CreateAttackClickHint(Transform parent);
        ITutorialSingleAction CreateSingleAction(Transform parent);
        ITutorialSlideAction CreateSlideAction(Transform parent);
        ITutorialDoubleAction CreateDoubleAction(Transform parent);
        ITutorialRectSelection CreateRectSelection(Transform parent);
        IObjectivesWidget CreateObjectivesWidget(Transform parent);
        Button CreateSkipBriefingButton(Transform parent);
        MessageView CreatePauseMessageView(Transform parent);
        IWidget CreateLetterboxWidget(Transform parent);
        Button CreateLoadingContinueButton(Transform parent);
    }
}
