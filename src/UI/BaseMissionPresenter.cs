/*
 * Base presenter for a mission scene: it owns the pause menu, the menu's settings panel and the
 * HUD, and switches between them. Awake finds the mission component on the same GameObject,
 * creates the pause menu hidden, creates the HUD, and wires their button events to the private
 * handlers. Pausing hides the HUD and shows the menu; resuming or quitting hides the menu and
 * resumes the mission.
 */
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UI;
using Evtebex.Async;

using UnityEngine;
using Evtebex.Utils;

namespace Mars.UI
{
    public class BaseMissionPresenter : MonoBehaviour
    {
        protected IMission Mission;

        protected IResourceManager Resources;
        protected MissionUIRoot MissionUIRoot;
        public IHUDView HUDView { get; private set; }

        private IViewFactory ViewFactory;
        public IPauseMenuView PauseMenuView { get; private set; }
        public IGameSettings GameSettings { get; private set; }

        private IContextMenuMediator ContextMenuMediator;
        private IGameCamera GameCamera;

        #region MonoBehaviour

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or HUDView, PauseMenuView and
        /// GameSettings stay unset.
        /// </summary>
        protected virtual void Awake()
        {
            this.Mission = this.GetComponentAs<IMission>();
            this.GameCamera = CompositionRoot.GetGameCamera();
            this.ViewFactory = CompositionRoot.GetViewFactory();
            this.Resources = CompositionRoot.GetResourceManager();
            this.MissionUIRoot = CompositionRoot.GetMissionUIRoot();
            this.ContextMenuMediator = CompositionRoot.GetContextMenuMediator();

            this.PauseMenuView = this.ViewFactory.CreatePauseMenuView(this.MissionUIRoot.MenuPanel);
            // Hidden straight after creation, so only the HUD shows when the mission starts.
            this.PauseMenuView.Hide();
            this.PauseMenuView.ResumeClicked += HidePauseMenu;
            this.PauseMenuView.ExitClicked += QuitMissionFromPause;

            // The pause menu's settings tab holds its own settings panel; the sounds playing take
            // the new volumes at once.
            var gameSettings = new GameSettings(CompositionRoot.GetTimers());
            this.GameSettings = gameSettings;
            gameSettings.AttachView(this.ViewFactory.CreatePauseGameSettingsView(this.PauseMenuView.GameSettingsPanel));
            gameSettings.Initialize();
            gameSettings.MusicVolumeChanged += () => CompositionRoot.GetAudioManager().MusicVolume = gameSettings.MusicVolume;
            gameSettings.SFXVolumeChanged += () => CompositionRoot.GetAudioManager().SFXVolume = gameSettings.SFXVolume;

            this.HUDView = ViewFactory.CreateHUDView(this.MissionUIRoot.HUDPanel);
            this.HUDView.PauseClicked += ShowPauseMenu;
        }

        #endregion

        private void ShowPauseMenu()
        {
            this.Mission.Pause();

            this.HUDView.Hide();

            // MissionType is shown one-based: an enum value of 0 is passed to the menu as 1.
            int missionType = (int)Mission.MissionType + 1;
            string missionName = Mission.MissionName;
            this.PauseMenuView.Show(missionType, missionName);
        }

        private void HidePauseMenu()
        {
            this.Mission.Resume();
            this.PauseMenuView.Hide();
            this.HUDView.Show();
        }

        private void QuitMissionFromPause()
        {
            // The camera is re-enabled and the mission resumed before Quit, so the mission is no
            // longer paused when it quits.
            this.GameCamera.Enable();
            this.Mission.Resume();
            this.PauseMenuView.Hide();
            this.Mission.Quit();
        }
    }
}
