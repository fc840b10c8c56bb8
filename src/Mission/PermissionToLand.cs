/*
 * Plays a scripted mission. Awake binds the Inspector-assigned unit groups, creates the mission
 * view and collects the scene's spawners. Run sets the starting Karmium and which groups can be
 * hurt, and registers one promise chain per ending. It then plays the briefing, unless it is
 * skipped, followed by the mission body. The body and each ending are long promise chains that
 * move the camera, show dialogs and objectives, and toggle input, pause and immortality step by
 * step. Victory follows a main-target member dying; defeat follows the marine hero or player base
 * dying, or WaitForTimeEnd resolving.
 */
using System.Collections.Generic;
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Mission
{
	public class PermissionToLand : Mission
	{
		/// <summary>
		/// Karmium the player holds when Run starts, before mining income or the green bonus is
		/// added.
		/// </summary>
		private const int StartKarmiumValue = 200;
		/// <summary>
		/// Count passed to WaitForProduced; with 1, the first mortar produced resolves
		/// WaitForMortarProduced.
		/// </summary>
		private const int MortarsToProduce = 1;
		private readonly Deferred MissionEndByTimer = new Deferred();
		public AttackMarker MainTargetMarker;
		public AttackMarker GeneratorMarker;
		public DestinationMarker PlayerBaseMarker;
		public GreenBonusContainer GreenBonusContainer;
		public DestinationMarker HelicopterMarker;
		/// <summary>
		/// Inspector-assigned groups; Awake copies each into the matching IUnitGroup field below,
		/// and only those fields are used afterwards.
		/// </summary>
		public UnitGroup2 _GeneratorGroup;
		public UnitGroup2 _AirTurretsGroup;
		public UnitGroup2 _MarineHeroGroup;
		public UnitGroup2 _PlayerBaseGroup;
		public UnitGroup2 _MarinesGroup;
		public UnitGroup2 _HelicopterGroup;
		public UnitGroup2 _MainTargetGroup;
		public UnitGroup2 _PlatoTurretsGroup;
		public UnitGroup2 _SpawnerTurretsGroup;
		public UnitGroup2 _SpawnerGeneratorGroup;
		public Kazarma Kazarma;
		/// <summary>
		/// Every SimpleSpawner in the scene at Awake time; none is started until TurnOnSpawners
		/// runs in MissionBody.
		/// </summary>
		private List<SimpleSpawner> Spawners;
		private Mars.UI.IPermissionToLandView View;
		private IUnitGroup AirTurretsGroup;
		private IUnitGroup GeneratorGroup;
		private IUnitGroup MarineHeroGroup;
		private IUnitGroup PlayerBaseGroup;
		private IUnitGroup MarinesGroup;
		private IUnitGroup HelicopterGroup;
		private IUnitGroup MainTargetGroup;
		private IUnitGroup PlatoTurretsGroup;
		private IUnitGroup SpawnerTurretsGroup;
		private IUnitGroup SpawnerGeneratorGroup;
		private TweenWait LocalTimer;

		public PermissionToLand() {
			AvailableToProduce = new UnitTypeList { Units.HumanTurret, Units.Mortar, Units.Marine, Units.Bazooka };
		}

		public override Missions MissionType {
			get {
				return Missions.PermissionToLand;
			}
		}

		// Karmium
		protected override int KarmiumIncome {
			get {
				return 10;
			}
		}

		protected override int KarmiumMiningTime {
			get {
				return 1;
			} // Seconds
		}

		protected override float TimeLimit {
			get {
				return 1800;
			}
		}

		protected override void Awake() {
			base.Awake();
			AirTurretsGroup = _AirTurretsGroup;
			GeneratorGroup = _GeneratorGroup;
			MarineHeroGroup = _MarineHeroGroup;
			PlayerBaseGroup = _PlayerBaseGroup;
			MarinesGroup = _MarinesGroup;
			HelicopterGroup = _HelicopterGroup;
			MainTargetGroup = _MainTargetGroup;
			PlatoTurretsGroup = _PlatoTurretsGroup;
			SpawnerTurretsGroup = _SpawnerTurretsGroup;
			SpawnerGeneratorGroup = _SpawnerGeneratorGroup;

			IResourceManager resourceManager = CompositionRoot.GetResourceManager();
			CompositionRoot.SetCurrentMission(this);

			// Every dialog, objective, victory and defeat call in the chains goes through this
			// view instance.
			GameObject viewObject = resourceManager.CreatePrefabInstance<Mars.UI.Views>(Mars.UI.Views.PermissionToLandView);
			View = viewObject.GetComponentAs<Mars.UI.IPermissionToLandView>();
			View.SetParent(MissionUIRoot.DialogPanel);

			Spawners = new List<SimpleSpawner>(FindObjectsOfType<SimpleSpawner>());

			LocalTimer = new TweenWait(1f);
		}

		public override void Run() {
			base.Run();

			Analytics.StartMission(MissionType);

			Karmium = StartKarmiumValue;
			// Adds the container's Karmium on top of whatever is held at collision time, e.g. 150
			// held plus a bonus of 50 gives 200.
			GreenBonusContainer.WaitForCollide().Done(delegate { Karmium += GreenBonusContainer.Karmium; });

			// The helicopter stays disabled until MissionBody enables it after the air turrets
			// die; the main target stays immortal until MissionBody's last step.
			HelicopterGroup.Disable();
			MainTargetGroup.SetImmortal(true);
			PlatoTurretsGroup.SetImmortal(false);

			// All four endings are registered before the briefing, so any of them can start during
			// the briefing or the body; each begins with StopMission.
			IPromise markusIsDyingProm = AddMarkusDeathConsequences();
			IPromise timeoutProm = AddMissionTimeoutConsequences();
			IPromise alienBaseDyingProm = AddAlienBaseDeathConsequences();
			IPromise destructionEarthCommandCenter = AddEarthCommandCenterDestructionConsequences();

			Deferred.Race(alienBaseDyingProm, markusIsDyingProm, timeoutProm, destructionEarthCommandCenter);

			// A member of the spawner generator group starting to die kills the whole spawner
			// turret group.
			SpawnerGeneratorGroup.WaitForMemberDying().Done(SpawnerTurretsGroup.Die);

			StartTimer();

			StartKarmiumMining();

			// The generator stays immortal until MissionBody shows the aviation-ready dialog.
			GeneratorGroup.SetImmortal(true);

			// With SkipBriefing set, the body starts at once and the briefing never disables
			// input; otherwise the body waits for the briefing's promise.
			if (Game.SkipBriefing)
				MissionBody();
			else
				Briefing().Then(MissionBody);
		}

		/// <summary>
		/// Camera tour: input off and letterbox on, then the main target, air turrets and marine
		/// hero are visited, each with its dialog. The final zoom to 0 is started inside a Done
		/// callback, so hiding the letterbox and re-enabling input do not wait for it.
		/// </summary>
		IPromise Briefing() {
			UserInput.Disable();
			HUDView.ShowLetterbox();
			HUDView.HideInfoPanel();

			GameCamera.MoveTo(MainTargetMarker.Position);
			MainTargetGroup.ShowMarker(EUnitMarkers.TargetBeacon);

			IPromise ret = GameCamera
				.AnimatedZoomTo(20f, 1)
				.Then(View.ShowMainObjectiveDialog)
				.Done(() => AirTurretsGroup.ShowMarker(EUnitMarkers.TargetBeacon))
				.Then(() => GameCamera.AnimatedMoveTo(AirTurretsGroup.GroupPivot, 1))
				.Done(() => MainTargetGroup.HideMarker(EUnitMarkers.TargetBeacon))
				.Then(View.ShowHelicopterDialog)
				.Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1.5f))
				.Done(() => AirTurretsGroup.HideMarker(EUnitMarkers.TargetBeacon))
				.Then(() => GameCamera.AnimatedZoomTo(40f, 1))
				.Then(View.ShowMarinesReadyDialog)
				.Done(() => GameCamera.AnimatedZoomTo(0f, 1))
				.Then(HUDView.HideLetterbox)
				.Done(UserInput.Enable);

			return ret;
		}

		IPromise MissionBody() {
			HUDView.ShowInfoPanelAnimated();
			GameCamera.MoveTo(MarineHeroGroup.GroupPivot);

			// Stages: objectives added and spawners started; when every air turret has died, a
			// cutscene brings in the helicopter and makes the generator vulnerable; when a
			// generator member has died, the game pauses for the camera move. It resumes so the
			// plato turrets die on screen, and after Timers.Wait(3f) it pauses again for the
			// main-target dialog. It resumes with the main target made mortal.
			IPromise ret = View.AddMarineMustSurviveObjective()
				.Then(View.AddDestroyTurretsObjective)
				.Done(TurnOnSpawners)
				.Then(AirTurretsGroup.WaitForGroupDied)
				.Then(View.RemoveDestroyTurretsObjective)
				.Done(UserInput.Disable)
				.Done(() => HUDView.ShowLetterbox())
				.Done(HelicopterGroup.Enable)
				.Done(() => GameCamera.AnimatedZoomTo(25, 1f))
				.Done(() => GameCamera.AnimatedMoveTo(HelicopterMarker.Position + new Vector3(0f, 0f, 7f), 1f))
				.Done(() => HelicopterGroup.Move(HelicopterMarker.Position))
				.Then(View.ShowAviationReadyDialog)
				.Done(() => GeneratorGroup.SetImmortal(false))
				.Done(() => GeneratorGroup.ShowMarker(EUnitMarkers.TargetBeacon))
				.Then(() => GameCamera.AnimatedMoveTo(GeneratorMarker.Position, 1f))
				.Then(View.ShowDestroyGeneratorDialog)
				.Done(() => GeneratorGroup.HideMarker(EUnitMarkers.TargetBeacon))
				.Done(() => GameCamera.AnimatedZoomTo(0f, 1))
				.Done(() => HUDView.HideLetterbox())
				.Done(UserInput.Enable)
				.Then(View.AddDestroyGeneratorObjective)
				.Then(GeneratorGroup.WaitForMemberDied)
				.Done(Pause)
				.Then(View.RemoveDestroyGeneratorObjective)
				.Done(UserInput.Disable)
				.Done(() => HUDView.ShowLetterbox())
				.Then(() => GameCamera.AnimatedMoveTo(PlatoTurretsGroup.GroupPivot, 1f))
				.Done(Resume)
				.Done(() => { PlatoTurretsGroup.SetImmortal(false); })
				.Done(PlatoTurretsGroup.Die)
				.Then(() => Timers.Wait(3f))
				.Done(Pause)
				.Done(() => MainTargetGroup.ShowMarker(EUnitMarkers.TargetBeacon))
				.Then(View.ShowMainTargetDialog)
				.Done(() => MainTargetGroup.HideMarker(EUnitMarkers.TargetBeacon))
				.Done(() => HUDView.HideLetterbox())
				.Done(UserInput.Enable)
				.Done(Resume)
				.Done(() => { MainTargetGroup.SetImmortal(false); });

			return ret;
		}

		/// <summary>
		/// Victory: clears objectives, pauses for the camera move to the target, resumes for
		/// Timers.Wait(2), shuts audio down, shows victory and calls Win.
		/// </summary>
		IPromise AddAlienBaseDeathConsequences() {
			IPromise prom = MainTargetGroup.WaitForMemberDying();

			prom
				.Done(StopMission)
				.Done(() => MainTargetGroup.HideMarker(EUnitMarkers.PrimaryTarget))
				.Then(View.RemoveAllObjectives)
				.Done(Pause)
				.Done(UserInput.Disable)
				.Done(() => HUDView.ShowLetterbox())
				.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
				.Then(() => GameCamera.AnimatedMoveTo(MainTargetGroup.GroupPivot, 1f))
				.Done(Resume)
				.Then(() => Timers.Wait(2))
				.Done(AudioManager.Shutdown)
				.Then(HUDView.HideInfoPanelAnimated)
				.Then(View.ShowVictory)
				.Done(() => HUDView.HideLetterbox())
				.Done(Win);

			return prom;
		}

		/// <summary>
		/// Defeat path; the result returned by the defeat view is what Defeat receives.
		/// </summary>
		IPromise AddMarkusDeathConsequences() {
			IPromise prom = MarineHeroGroup.WaitForMemberDying();

			prom
				.Done(StopMission)
				.Then(View.RemoveAllObjectives)
				.Done(Pause)
				.Done(UserInput.Disable)
				.Done(() => HUDView.ShowLetterbox())
				.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
				.Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1f))
				.Done(Resume)
				.Then(View.ShowMarineDeadDialog)
				.Done(AudioManager.Shutdown)
				.Then(HUDView.HideInfoPanelAnimated)
				.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
				.Done(() => HUDView.HideLetterbox());

			return prom;
		}

		/// <summary>
		/// Unlike the other endings, this one never pauses and never moves the camera, only zooming
		/// it.
		/// </summary>
		IPromise AddMissionTimeoutConsequences() {
			IPromise prom = WaitForTimeEnd();

			prom
				.Done(StopMission)
				.Done(UserInput.Disable)
				.Then(View.RemoveAllObjectives)
				.Done(() => HUDView.ShowLetterbox())
				.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
				.Then(View.ShowMissionTimeOutDialog)
				.Done(AudioManager.Shutdown)
				.Then(HUDView.HideInfoPanelAnimated)
				.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
				.Done(() => HUDView.HideLetterbox());

			return prom;
		}

		/// <summary>
		/// The camera targets a point 5 units along z from the base pivot.
		/// </summary>
		IPromise AddEarthCommandCenterDestructionConsequences() {
			IPromise prom = PlayerBaseGroup.WaitForMemberDying();

			prom
				.Done(StopMission)
				.Done(UserInput.Disable)
				.Then(View.RemoveAllObjectives)
				.Done(Pause)
				.Done(() => HUDView.ShowLetterbox())
				.Done(() => GameCamera.AnimatedZoomTo(25, 1f))
				.Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot + new Vector3(0, 0, 5), 1f))
				.Done(Resume)
				.Then(View.ShowPlayerBaseDestroyedDialog)
				.Done(AudioManager.Shutdown)
				.Then(HUDView.HideInfoPanelAnimated)
				.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
				.Done(() => HUDView.HideLetterbox());

			return prom;
		}

		/// <summary>
		/// The tween ignores Unity's time scale, so the wait still elapses while Time.timeScale is
		/// 0.
		/// </summary>
		IPromise LocalWait(float seconds) {
			Deferred deferred = new Deferred();

			var tween = TweenWait.Obtain(seconds);
			tween.AutoCleanup = true;
			tween.SetIsTimeScaleIndependent(true);
			tween.OnCompleted(_ => deferred.Resolve());
			tween.Play();

			return deferred.Promise();
		}

		/// <summary>
		/// Adds a new UnitProduceDetector component on each call.
		/// </summary>
		IPromise WaitForMortarProduced() {
			var p = MonoExtensions.MakeComponent<UnitProduceDetector>();
			return p.WaitForProduced(Units.Mortar, MortarsToProduce);
		}

		void TurnOnSpawners() {
			foreach (SimpleSpawner spawner in Spawners) {
				spawner.StartSequence();
			}
		}
	}
}
