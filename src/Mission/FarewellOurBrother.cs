/*
 * Scripts one mission: the player destroys an alien base while keeping three hero units and the
 * player base alive within a time limit. Awake wires scene references, the pooled ragdoll and the
 * UI view, and Start hides the groups that only appear in the ending. Run then sets up every
 * defeat chain and the victory cinematic as promise chains before the briefing plays. Those
 * chains, the spawners and the timed transport raids communicate only through unit-group events,
 * timers and the BlueContainerIsNotPickedUp flag. In each chain, Done steps run side effects and
 * Then steps wait on the promise their callback returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mars.Effects;
using Mars.UI;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Mission
{

public class FarewellOurBrother : Mission
{
	/// <summary>
	/// Karmium the player has when Run starts, before either bonus container is collected.
	/// </summary>
	private const int StartKarmiumValue = 250;
	private const float WarningTime     = 300f;
	private const float MinAlienAttackTime = 60f;
	private const float MaxAlienAttackTime = 300f;
	/// <summary>
	/// Number of rope chains lowered for the pickup and retracted again in PickUpRiley; both calls
	/// use this value so the rope ends at its starting length.
	/// </summary>
	private const int EmergencyRopeLenght = 13;

	/// <summary>
	/// Groups assigned in the scene; Awake copies each into a matching IUnitGroup field, and the
	/// rest of the class goes through those fields.
	/// </summary>
	public UnitGroup2		MRileyHeroGroup;
	public UnitGroup2		MRileyComaHeroGroup;
	public UnitGroup2		MMarineHeroGroup;
	public UnitGroup2		MTankHeroGroup;
	public UnitGroup2		MAlienBaseGroup;
	public UnitGroup2		MAlienFactoryGroup;
	public UnitGroup2		MPlayerBaseGroup;
	public UnitGroup2		MAlienTurretGroup;
	public UnitGroup2		MRileyAssistGroup;
	public UnitGroup2		MEmergencyGroup;
	public UnitGroup2		MBaseTurretsGroup;
	public UnitGroup2		MGeneratorGroup;
	public Rope				EmergencyRope;
	public DestinationMarker BottleneckMarker;
	public DestinationMarker RileyCinemaMarker;
	public DestinationMarker ContainerBaseMarker;
	public DestinationMarker EmergencyBehindMapMarker;
	/// <summary>
	/// Taken from the pooled ragdoll's children in Awake, so the emergency group drives to wherever
	/// the ragdoll has landed.
	/// </summary>
	private DestinationMarker RileyEmergencyMarker;
	public UnitGroup2		MAlienTransportGroup;
	public EndlessSpawner	AlienTransportSpawner;
	public DestinationMarker AlienTransportTarget;
	public UnitGroup2		MBlueBonusBuilding;
	public BlueBonusContainer BlueBonusContainer;
	public GreenBonusContainer GreenBonusContainer;
	public OrangeBonusContainer	OrangeBonusContainer;
	public Barrier Barrier;
	public IceBlock	IceBlock;

	/// <summary>
	/// True until Riley's coma unit touches the blue container in the ending;
	/// CheckBlueContainerIsNotPickedUp reads it to decide whether a Riley death still means defeat.
	/// </summary>
	private bool BlueContainerIsNotPickedUp;
	private UnitRagdoll RileyRagdoll;
	private List<SimpleSpawner> Spawners;

	private IFarewellOurBrotherView View;

	private IUnitGroup RileyHeroGroup;
	private IUnitGroup RileyComaHeroGroup;
	private IUnitGroup MarineHeroGroup;
	private IUnitGroup TankHeroGroup;
	private IUnitGroup AlienBaseGroup;
	private IUnitGroup AlienFactoryGroup;
	private IUnitGroup PlayerBaseGroup;
	private IUnitGroup AlienTransportGroup;
	private IUnitGroup BlueBonusBuilding;
	private IUnitGroup AlienTurretGroup;
	private IUnitGroup RileyAssistGroup;
	private IUnitGroup EmergencyGroup;

	private IUnitGroup BaseTurretsGroup;
	private IUnitGroup GeneratorGroup;

	public FarewellOurBrother()
	{
		AvailableToProduce = new UnitTypeList{Units.Marine, Units.Bazooka, Units.Mortar,
			Units.HumanTurret, Units.AntiAircraftGun, Units.Kazarma};
	}

	public override Missions MissionType
	{
		get { return Missions.FarewellOurBrother; }
	}

	protected override int KarmiumIncome
	{
		get { return 10; }
	}

	protected override int KarmiumMiningTime
	{
		get { return 1; }
	}

	protected override float TimeLimit
	{
		get { return 1800f; }
	}

	protected override void Awake()
	{
		base.Awake();

		RileyHeroGroup = MRileyHeroGroup;
		RileyComaHeroGroup = MRileyComaHeroGroup;
		MarineHeroGroup = MMarineHeroGroup;
		TankHeroGroup = MTankHeroGroup;
		AlienBaseGroup = MAlienBaseGroup;
		AlienFactoryGroup = MAlienFactoryGroup;
		PlayerBaseGroup = MPlayerBaseGroup;
		AlienTransportGroup = MAlienTransportGroup;
		BlueBonusBuilding = MBlueBonusBuilding;
		AlienTurretGroup = MAlienTurretGroup;
		RileyAssistGroup = MRileyAssistGroup;
		EmergencyGroup = MEmergencyGroup;
		BaseTurretsGroup = MBaseTurretsGroup;
		GeneratorGroup = MGeneratorGroup;

		// The timers must be set here because the promise chains built in Run all wait on them.
		Timers = CompositionRoot.GetTimers();

		IResourceManager resourceManager = CompositionRoot.GetResourceManager();
		GameObject instance = resourceManager.CreatePrefabInstance(Views.FarewellOurBrotherView);
		View = instance.GetComponentAs<IFarewellOurBrotherView>();
		View.SetParent(MissionUIRoot.DialogPanel);

		// The ragdoll is fetched and hidden now and only shown by AnimateRileyDeath, so its child
		// marker already exists when the ending runs.
		RileyRagdoll = ResourceManager.GetFromPool<Ragdolls, UnitRagdoll>(Ragdolls.BazookaHeroRagdoll);
		RileyEmergencyMarker = RileyRagdoll.GetComponentInChildren<DestinationMarker>();
		RileyRagdoll.Hide();

		// Every SimpleSpawner under the alien factory is collected here, and TurnOnSpawners starts
		// them once MissionBody runs.
		Spawners = MAlienFactoryGroup.GetComponentsInChildren<SimpleSpawner>().ToList();

		CompositionRoot.SetCurrentMission(this);
	}

	protected override void Start()
	{
		base.Start();

		// Groups used only in the ending are disabled at scene start; the victory chain enables
		// them again when the alien base dies.
		EmergencyGroup.Disable();
		RileyAssistGroup.Disable();
		RileyComaHeroGroup.Disable();
	}

	public override void Run()
	{
		base.Run();

		Analytics.StartMission(MissionType);

		// Set before the container listeners below, so a pickup adds to 250 rather than being
		// overwritten.
		Karmium = StartKarmiumValue;

		OrangeBonusContainer.WaitForCollide().Done(() => Karmium += OrangeBonusContainer.Karmium);
		GreenBonusContainer.WaitForCollide().Done(() => Karmium += GreenBonusContainer.Karmium);
		BlueContainerIsNotPickedUp = true;

		// Every outcome chain is attached before the briefing, so a hero death or timeout during
		// the briefing is already handled.
		var rileyIsKilledDuringFirstPartOfMission 	= AddAlienBaseDeathConsequences();
		var missionIsFailedByTimeLimiter 			= AddMissionTimeoutConsequences();
		var moritzIsKilled 							= AddMoritzDeathConsequences();
		var markusIsKilled 							= AddMarkusDeathConsequences();
		var rileyIsDead 							= AddRileyDeathConsequences();
		var earthCommandCenterIsDestroyed 			= AddEarthCommandCenterDestructionConsequences();

		Deferred.Race(moritzIsKilled, markusIsKilled, rileyIsDead,
			earthCommandCenterIsDestroyed, rileyIsKilledDuringFirstPartOfMission, missionIsFailedByTimeLimiter);

		BlueBonusBuilding.Enable();
		// The bonus building is made immortal here and later removed with Die only when the blue
		// container is picked up in the ending.
		BlueBonusBuilding.SetImmortal(true);

		// The first generator death kills every base turret at once.
		GeneratorGroup.WaitForMemberDying().Done(() => BaseTurretsGroup.Die());

		if (Game.SkipBriefing)
			MissionBody();
		else
			Briefing().Done(MissionBody);

		// Started directly from Run, so the raid delays count from mission start, not from the end
		// of the briefing.
		DelayedAlienAttacks();
	}

	protected override void Update()
	{
		base.Update();

		// Killing the whole alien base group resolves WaitForGroupDied and starts the victory
		// chain in AddAlienBaseDeathConsequences.
		if (Input.GetKeyDown(KeyCode.Space))
				AlienBaseGroup.Die();
	}

	private IPromise Briefing()
	{
		// Input stays off for the whole tour and is enabled again only after the camera returns to
		// the marine group; the letterbox is the last thing removed.
		UserInput.Disable();

		HUDView.ShowLetterbox();
		HUDView.HideInfoPanel();
		GameCamera.AnimatedZoomTo(25f, 1f);

		// Each beacon is shown before its dialog and hidden after it closes, so the marked object
		// is highlighted only while its dialog is open.
		var promise = GameCamera.AnimatedMoveTo(ContainerBaseMarker.Position, 1)
			.Done(() => BlueBonusContainer.ShowMarker(EUnitMarkers.DestinationBeacon))
			.Then(View.ShowGetBonusDialog)
			.Done(() => BlueBonusContainer.HideMarker(EUnitMarkers.DestinationBeacon))
			.Then(() => GameCamera.AnimatedMoveTo(AlienBaseGroup.GroupPivot, 1))
			.Done(() => AlienBaseGroup.ShowMarker(EUnitMarkers.TargetBeacon))
			.Then(View.ShowBottleneckDialog)
			.Done(() => AlienBaseGroup.HideMarker(EUnitMarkers.TargetBeacon))
			.Done(() => GameCamera.AnimatedZoomTo(0, 1f))
			.Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1))
			.Done(UserInput.Enable)
			.Then(HUDView.HideLetterbox);

		return promise;
	}

	private void MissionBody()
	{
		GameCamera.MoveTo(MarineHeroGroup.GroupPivot);
		HUDView.ShowInfoPanelAnimated();
		View.AddDestroyBaseObjective();
		// The mission timer starts only here, after the briefing, so the 1800 limit does not count
		// briefing time.
		StartTimer();
		StartKarmiumMining();

		TurnOnSpawners();
	}

	private IPromise DelayedAlienAttacks()
	{
		// Range(3f, 4f) times MinAlienAttackTime (60) gives each delay between 180 and 240; each
		// delay is drawn on its own.
		var firstDelay = UnityEngine.Random.Range(3f, 4f) * MinAlienAttackTime;
		var secondDelay = UnityEngine.Random.Range(3f, 4f) * MinAlienAttackTime;
		var thirdDelay = UnityEngine.Random.Range(3f, 4f) * MinAlienAttackTime;
		// The start position is captured once, so after each wave the transport returns to where
		// it began.
		var transportStartPosition = AlienTransportGroup.GroupPivot;

		// Three identical raids: wait, fly to the target, spawn a wave, wait until it is fully
		// spawned, fly back. A raid begins only after the previous one has been sent home.
		var sequence = Timers.Wait(firstDelay)
			.Done(() => AlienTransportGroup.Move(AlienTransportTarget.Position))
			.Then(() => AlienTransportGroup.WaitForDestinationReached(AlienTransportTarget))
			.Done(() => AlienTransportSpawner.SpawnWave())
			.Then(AlienTransportSpawner.WaitForWaveSpawned)
			.Done(() => AlienTransportGroup.Move(transportStartPosition))
			.Then(() => Timers.Wait(secondDelay))
			.Done(() => AlienTransportGroup.Move(AlienTransportTarget.Position))
			.Then(() => AlienTransportGroup.WaitForDestinationReached(AlienTransportTarget))
			.Done(() => AlienTransportSpawner.SpawnWave())
			.Then(AlienTransportSpawner.WaitForWaveSpawned)
			.Done(() => AlienTransportGroup.Move(transportStartPosition))
			.Then(() => Timers.Wait(thirdDelay))
			.Done(() => AlienTransportGroup.Move(AlienTransportTarget.Position))
			.Then(() => AlienTransportGroup.WaitForDestinationReached(AlienTransportTarget))
			.Done(() => AlienTransportSpawner.SpawnWave())
			.Then(AlienTransportSpawner.WaitForWaveSpawned)
			.Done(() => AlienTransportGroup.Move(transportStartPosition));

		return sequence;
	}

	private IPromise AddAlienBaseDeathConsequences()
	{
		// Both units are fetched before the chain runs, so the closures below keep these
		// references even after their groups are disabled.
		var riley = RileyHeroGroup.GetFirst();
		var rileyComa = RileyComaHeroGroup.GetFirst();

		// The returned promise is the bare group-death promise, not the cinematic chain, so
		// Deferred.Race in Run sees the base death as soon as it happens.
		var alienBaseIsDestroyed = AlienBaseGroup.WaitForGroupDied();
		alienBaseIsDestroyed
			.Done(HumanArmy.DeselectAll)
			.Done(() => View.RemoveDestroyBaseObjective())
			.Done(() => riley.Immortal = true)
			.Done(UserInput.Disable)
			.Then(HUDView.HideInfoPanelAnimated)
			.Then(HUDView.ShowLetterbox)
			.Then(() => HUDView.FadeOut(.8f))
			.Done(() =>
			{
				// Riley dispears
				RileyHeroGroup.Disable();
				// The coma unit takes the active unit's place, placed at the cinema marker with
				// its rotation, while the screen is faded out.
				RileyComaHeroGroup.Enable();
				rileyComa.Transform.position = RileyCinemaMarker.Position;
				rileyComa.Transform.rotation = RileyCinemaMarker.transform.rotation;
			})
			.Done(() => GameCamera.MoveTo(RileyCinemaMarker.Position))
			.Done(RileyAssistGroup.Enable)
			.Done(() => RileyAssistGroup.SetImmortal(true))
			.Then(() => HUDView.FadeIn(.5f))
			.Done(() => rileyComa.Attack(IceBlock))
			.Done(() => RileyAssistGroup.Attack(IceBlock))
			.Then(() => Timers.Wait(3))
			.Done(() => IceBlock.Die())
			.Then(Barrier.Hide)
			.Done(() => rileyComa.Move(BlueBonusContainer.GroundPosition))
			.Done(() => RileyAssistGroup.Move(ContainerBaseMarker.Position))
			.Done(() => GameCamera.FollowUnit(rileyComa))
			.Then(BlueBonusContainer.WaitForCollide)
			.Done(() => BlueContainerIsNotPickedUp = false)
			.Done(GameCamera.StopFollow)
			.Done(BlueBonusBuilding.Die)
			.Done(() => RileyAssistGroup.SetImmortal(false))
			.Done(() => rileyComa.Immortal = false)
			.Then(AnimateRileyDeath)
			// Emergency rises
			.Done(EmergencyGroup.Enable)
			.Done(() => EmergencyGroup.SetImmortal(true))
			.Done(() => EmergencyGroup.Move(RileyEmergencyMarker.Position))
			.Then(() => EmergencyGroup.WaitForDestinationReached(RileyEmergencyMarker))
			.Done(() => View.ShowRileyInComaDialog())
			.Then(() => EmergencyRope.AddChainsAnimated(EmergencyRopeLenght))
			.Then(PickUpRiley)
			.Done(() => EmergencyGroup.Move(EmergencyBehindMapMarker.Position))
			.Done(HumanArmy.SetAllImmortal)
			.Done(AudioManager.Shutdown)
			.Then(HUDView.HideInfoPanelAnimated)
			.Then(View.ShowVictory)
			.Done(() => HUDView.HideLetterbox())
			.Done(Win);

		return alienBaseIsDestroyed;
	}

	private IPromise AnimateRileyDeath()
	{
		// A separate Deferred is returned so the caller waits the full three seconds of ragdoll
		// flight, not just the Die call.
		var deferred = new Deferred();
		IUnit rileyComa = RileyComaHeroGroup.GetFirst();
		rileyComa.Die();
		RileyRagdoll.Show();
		// The ragdoll appears two units above the dead coma unit, with its rotation, then is
		// pushed along +x and +y.
		RileyRagdoll.transform.position = rileyComa.Transform.position + Vector3.up * 2;
		RileyRagdoll.transform.rotation = rileyComa.Transform.rotation;
		RileyRagdoll.ApplyForce(new Vector3(50f, 50f, 0));
		Timers.Wait(3).Then(() => deferred.Resolve());
		return deferred;
	}

	private IPromise PickUpRiley()
	{
		// The ragdoll's anchor is attached before the chains are pulled in, so retracting the rope
		// lifts the ragdoll with it.
		EmergencyRope.Attach(RileyRagdoll.AnchorRigidbody);
		return EmergencyRope.RemoveChainsAnimated(EmergencyRopeLenght);
	}
		
	private IPromise AddMarkusDeathConsequences()
	{
		// The defeat chains all follow one pattern: stop the mission, clear objectives, pause,
		// letterbox, zoom, move the camera to the cause, resume for the dialog, pause again, then
		// show the defeat screen.
		var markusIsDead = MarineHeroGroup.WaitForMemberDying();
		markusIsDead
			.Done(StopMission)
			.Then(View.RemoveAllObjectives)
			.Done(Pause)
			.Done(() => HUDView.ShowLetterbox())
			.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
			.Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1f))
			.Done(Resume)
			.Then(View.ShowMarineDeadDialog)
			.Done(Pause)
			.Done(AudioManager.Shutdown)
			.Then(HUDView.HideInfoPanelAnimated)
			.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
			.Done(() => HUDView.HideLetterbox());

		return markusIsDead;
	}

	private IPromise AddRileyDeathConsequences()
	{
		// Gated by CheckBlueContainerIsNotPickedUp: a death in RileyHeroGroup counts as defeat
		// only while the blue container has not been picked up; once it has, this promise rejects
		// and the chain below is skipped.
		var rileyIsDead = RileyHeroGroup.WaitForMemberDying().Then(CheckBlueContainerIsNotPickedUp);
		rileyIsDead
			.Done(StopMission)
			.Then(View.RemoveAllObjectives)
			.Done(Pause)
			.Done(() => HUDView.ShowLetterbox())
			.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
			.Then(() => GameCamera.AnimatedMoveTo(RileyHeroGroup.GroupPivot, 1f))
			.Done(Resume)
			.Then(View.ShowRileyDiedDialog)
			.Done(Pause)
			.Done(AudioManager.Shutdown)
			.Then(HUDView.HideInfoPanelAnimated)
			.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
			.Done(() => HUDView.HideLetterbox());
		return rileyIsDead;
	}

	private IPromise AddMoritzDeathConsequences()
	{
		var moritzIsDead = TankHeroGroup.WaitForMemberDying();
		moritzIsDead
			.Done(StopMission)
			.Then(View.RemoveAllObjectives)
			.Done(Pause)
			.Done(() => HUDView.ShowLetterbox())
			.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
			.Then(() => GameCamera.AnimatedMoveTo(TankHeroGroup.GroupPivot, 1f))
			.Done(Resume)
			.Then(View.ShowTankDeadDialog)
			.Done(Pause)
			.Done(AudioManager.Shutdown)
			.Then(HUDView.HideInfoPanelAnimated)
			.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
			.Done(() => HUDView.HideLetterbox());
		return moritzIsDead;
	}

	private IPromise AddEarthCommandCenterDestructionConsequences()
	{
		var earthCommandCenterIsDestroyed = PlayerBaseGroup.WaitForMemberDying();
		earthCommandCenterIsDestroyed
			.Done(StopMission)
			.Then(View.RemoveAllObjectives)
			.Done(Pause)
			.Done(() => HUDView.ShowLetterbox())
			.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
			.Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot + new Vector3(0, 0, 5), 1))
			.Done(Resume)
			.Then(View.ShowPlayerBaseDestroyedDialog)
			.Done(Pause)
			.Done(AudioManager.Shutdown)
			.Then(HUDView.HideInfoPanelAnimated)
			.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
			.Done(() => HUDView.HideLetterbox());
		return earthCommandCenterIsDestroyed;
	}

	private IPromise AddMissionTimeoutConsequences()
	{
		// Unlike the other defeat chains, this one never pauses or resumes and does not move the
		// camera, only zooms it before the timeout dialog.
		var missionTimeIsOver = WaitForTimeEnd();
		missionTimeIsOver
			.Done(StopMission)
			.Then(View.RemoveAllObjectives)
			.Done(() => HUDView.ShowLetterbox())
			.Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
			.Then(View.ShowTimeOutDialog)
			.Done(AudioManager.Shutdown)
			.Then(HUDView.HideInfoPanelAnimated)
			.Then(() => View.ShowDefeat().Done(result => Defeat(result)))
			.Done(() => HUDView.HideLetterbox());
		return missionTimeIsOver;
	}

	private void TurnOnSpawners()
	{
		foreach (SimpleSpawner spawner in Spawners)
			spawner.StartSequence();
	}

	/// <summary>
	/// Returns an already settled promise: resolved while the blue container is still in place,
	/// rejected after pickup. It is used only to gate the Riley death chain.
	/// </summary>
	private IPromise CheckBlueContainerIsNotPickedUp()
	{
		IPromise promise;
		if (BlueContainerIsNotPickedUp)
		{
			var resolvedDeferred = new Deferred().Resolve();
			promise = resolvedDeferred;
		}
		else
		{
			var rejectedDeferred = new Deferred().Reject();
			promise = rejectedDeferred;
		}
		return promise;
	}
}

}
