/*
 * Connects the ringleader mission to its dialog view. Awake builds the view from a prefab under
 * the dialog panel, then subscribes to the mission component's events so each event pauses the
 * mission until the matching view promise settles.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;
using Mission_TacticalMap_AlienHunt_Final_Battle_part2 = Mars.Mission.WildWestRingleader;

namespace Mars.UI
{
    public class WildWestRingleaderPresenter : BaseMissionPresenter
    {
        public WildWestRingleaderPresenter() {
        }

        protected override void Awake()
        {
            // Called first, so whatever the base class prepares in Awake is in place before the
            // view is built.
            base.Awake();

            var view = Resources.CreatePrefabInstance(Views.WildWestRingleaderView).GetComponentAs<WildWestRingleaderView>();
            view.transform.SetParent(MissionUIRoot.DialogPanel, false);
            // Gives the view a back reference to this presenter.
            view.Presenter = this;

            //// Hookup view and presenter
            var mission = GetComponent<Mission_TacticalMap_AlienHunt_Final_Battle_part2>();

            // View methods are passed as method groups, not called, so each dialog starts only
            // when PauseUntil invokes it.
            mission.MissionStarted += () => Mission.PauseUntil(view.ShowGrabGreenContainerDialog);
            mission.GreenContainerCaptured += () => Mission.PauseUntil(view.ShowGrabBlueContainerDialog);
            mission.BlueContainerCaptured += () => Mission.PauseUntil(view.ShowLeaderComeDialog);
            mission.LeaderDead += () => Mission.PauseUntil(view.ShowLeaderDeadDialog);
            mission.HelicopterHeroDead += () => Mission.PauseUntil(view.ShowHelicopterHeroDeadDialog);
            mission.MarineHeroDead += () => Mission.PauseUntil(view.ShowMarineHeroDeadDialog);
            mission.PlayerBaseDestroyed += () => Mission.PauseUntil(view.ShowPlayerBaseDestroyedDialog);
            // The HUD is hidden before the result screen starts. The lambda returns the view's
            // promise for PauseUntil to wait on.
            mission.MissionAccomplished += () => Mission.PauseUntil(() => {HUDView.Hide(); return view.ShowVictory();});
            mission.MissionFailed += () => Mission.PauseUntil(() => {HUDView.Hide(); return view.ShowDefeat();});
        }
    }
}
