/*
 * Connects a mission's events to its dialogs. Awake instantiates the view prefab, places it under
 * the dialog panel and subscribes one handler per event. Each handler pauses the mission until the
 * promise of the matching dialog resolves.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using Mars.Mission;
using Mars.UI;
using Evtebex.Async;
using Evtebex.Utils;

#endregion

namespace Mars.UI
{
	public class WinterNightsPresenterPC : BaseMissionPresenter
	{
		protected override void Awake ()
		{
			// base.Awake runs first, so Resources, MissionUIRoot, Mission and HUDView can be used
			// below.
			base.Awake();

			var viewObject = Resources.CreatePrefabInstance<Views>(Views.WinterNightsView);

			var view = viewObject.GetComponentAs<WinterNightsView>();
			// worldPositionStays false keeps the prefab's local layout relative to the panel
			// instead of preserving its world position.
			view.transform.SetParent(MissionUIRoot.DialogPanel, worldPositionStays: false);

			var mission = GetComponent<WinterNightsPC>();
			mission.MissionStarted += () => Mission.PauseUntil(view.ShowDefenseBaseDialog);
			mission.AlienBaseSpawned += () => Mission.PauseUntil(view.ShowAffirmativeDialog);
			mission.AlienBaseDestroyed += () => Mission.PauseUntil(view.ShowAlienBaseDestroyedDialog);
			mission.PlayerBaseDestroyed += () => Mission.PauseUntil(view.ShowPlayerBaseDestroyedDialog);
			mission.MechHeroDead += () => Mission.PauseUntil(view.ShowMechHeroDeadDialog);
			mission.TankHeroDead += () => Mission.PauseUntil(view.ShowTankHeroDeadDialog);
			mission.MarineHeroDead += () => Mission.PauseUntil(view.ShowMarineHeroDeadDialog);
			mission.HelicopterHeroDead += () => Mission.PauseUntil(view.ShowHelicopterHeroDeadDialog);
			mission.MissionTimeOut += () => Mission.PauseUntil(view.ShowTimeOutDialog);
			// Both final outcomes hide the HUD first and only then start the result screen, all
			// inside the paused callback.
			mission.MissionAccomplished += () => Mission.PauseUntil(() => { HUDView.Hide(); return view.ShowVictory(); });
			mission.MissionFailed += () => Mission.PauseUntil(() => { HUDView.Hide(); return view.ShowDefeat(); });
		}
    }
}
