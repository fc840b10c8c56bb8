/*
 * Connects the winter final mission to its view. Awake builds the view from a prefab under the
 * dialog panel and links it back to this presenter. It then subscribes to the mission component's
 * events, so each event pauses the mission until the matching view promise settles.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;
using Mission_TacticalMap_AlienHunt_Final_Battle = Mars.Mission.WinterFinal;

namespace Mars.UI
{
    public class WinterFinalPresenter : BaseMissionPresenter
    {
        public WinterFinalPresenter() {
        }

        protected override void Awake()
        {
            // Runs first, so whatever the base class prepares in Awake is available below.
            base.Awake();

            var view = Resources.CreatePrefabInstance(Views.WinterFinalView).GetComponentAs<WinterFinalView>();
            view.transform.SetParent(MissionUIRoot.DialogPanel, false);
            view.Presenter = this;

            //// Hookup view and presenter
            var mission = GetComponent<Mission_TacticalMap_AlienHunt_Final_Battle>();

            // Each dialog method is handed to PauseUntil uncalled, so PauseUntil decides when the
            // dialog starts.
            mission.MissionStarted += () => Mission.PauseUntil(view.ShowDestroyAlienTransportDialog);
            mission.AlienTransportDestroyed += () => Mission.PauseUntil(view.ShowAlienTransportDestroyedDialog);
            mission.MissionTimerEnded += () => Mission.PauseUntil(view.ShowTimeOutDialog);
            mission.MechHeroDead += () => Mission.PauseUntil(view.ShowMechHeroDeadDialog);
            mission.TankHeroDead += () => Mission.PauseUntil(view.ShowTankHeroDeadDialog);
            mission.MarineHeroDead += () => Mission.PauseUntil(view.ShowMarineHeroDeadDialog);
            mission.HelicopterHeroDead += () => Mission.PauseUntil(view.ShowHelicopterHeroDeadDialog);
            mission.PlayerBaseDestroyed += () => Mission.PauseUntil(view.ShowPlayerBaseDestroyedDialog);
            // For both outcomes the HUD is hidden first, and the view's promise is what PauseUntil
            // waits on.
            mission.MissionAccomplished += () => Mission.PauseUntil(() => {HUDView.Hide(); return view.ShowVictory();});
            mission.MissionFailed += () => Mission.PauseUntil(() => {HUDView.Hide(); return view.ShowDefeat();});
        }
    }
}
