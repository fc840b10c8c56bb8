/*
 * Scripts a timed mission in which the player must pick up an orange container while an alien
 * ghost unit keeps escaping. Run builds five outcome promises and races them: the orange pickup
 * leads to Win, while either hero group losing a member, the base group losing a member, or the
 * time running out leads to Defeat. Run then plays a long promise chain covering the intro
 * cutscene and the ghost and transport sequence. That chain creates GhostEscape deferreds at set
 * steps, and the per-frame TrackGhost resolves them when ghost health falls below a threshold. A
 * trap radar separately starts sequential Dyno waves aimed at the orange container.
 */
namespace Mars.Mission
{
	using Evtebex.Async;
	using Evtebex.Utils;
	using System.Collections.Generic;
	using UI;
	using UnityEngine;

	public class DesertGhostPC : Mission
	{
		/// <summary>
		/// Assigned to Karmium at the start of Run, so it replaces any earlier value; the blue and
		/// green containers add their own Karmium on top of it.
		/// </summary>
		private const int StartKarmiumValue = 1200;

		/// <summary>
		/// Filled in Run by casting the first unit of the matching type from UnitRepository; these
		/// fields are used only after that point.
		/// </summary>
		private BlueBonusContainer BlueBonusContainer;
		private GreenBonusContainer GreenBonusContainer;
		private OrangeBonusContainer OrangeBonusContainer;

		/// <summary>
		/// These public M-prefixed fields are the inspector-side references; Awake copies them into
		/// the IUnitGroup fields below, which the rest of the class uses.
		/// </summary>
		public UnitGroup2 MMarineHeroGroup;
		public UnitGroup2 MHelicopterHeroGroup;
		public UnitGroup2 MPlayerBaseGroup;
		public DestinationMarker PlayerBaseMarker;
		public UnitGroup2 MAlienTransport;
		public DestinationMarker AlienTransportShowPoint;
		public DestinationMarker AlienTransportHidePoint;
		public UnitGroup2 MAlienGhost1;
		public UnitGroup2 MAlienGhost2;
		public UnitGroup2 MAlienGhost3;
		public DestinationMarker GreenContainerMarker;
		public DestinationMarker BlueContainerMarker;
		public DestinationMarker OrangeContainerMarker;
		public DestinationMarker AlienMechMarker;
		public DestinationMarker MechPoint1;
		public DestinationMarker MechPoint2;
		public DestinationMarker MechPoint3;
		public BonusRadar DynoTrigger;
		public UnitGroup2 MDynoGroup01;
		public UnitGroup2 MDynoGroup02;
		public UnitGroup2 MDynoGroup03;

		public UnitGroup2 MAlienWallGroup;
		public AlienTrapRadar TrapRadar;

		/// <summary>
		/// Each field stays null until its WaitForGhostEscape method is reached in the Run chain.
		/// TrackGhostHealth resolves it and sets it back to null, so a non-null value means the
		/// ghost is currently being watched. Fields 3 and 4 both watch AlienGhost3, at different
		/// thresholds.
		/// </summary>
		private Deferred GhostEscape1;
		private Deferred GhostEscape2;
		private Deferred GhostEscape3;
		private Deferred GhostEscape4;
		private Deferred DeferredTimeOut;
		/// <summary>
		/// Set by WaitForTrapReached, and resolved and cleared on the first radar detection, so any
		/// later detections do nothing.
		/// </summary>
		private Deferred TrapReached;

		private List<SimpleSpawner> Spawners;
		private IDesertGhostViewPC View;

		private IUnitGroup MarineHeroGroup;
		private IUnitGroup HelicopterHeroGroup;
		private IUnitGroup PlayerBaseGroup;

		private IUnitGroup AlienTransport;
		private IUnitGroup AlienGhost1;
		private IUnitGroup AlienGhost2;
		private IUnitGroup AlienGhost3;
		private IUnitGroup DynoGroup01;
		private IUnitGroup DynoGroup02;
		private IUnitGroup DynoGroup03;
		private IUnitGroup AlienWallGroup;

		public override Missions MissionType
		{
			get
			{
				return Missions.DesertGhost;
			}
		}

		/// <summary>
		/// Values consumed by the base Mission's mining and timer logic; the income is 10 per
		/// mining interval.
		/// </summary>
		protected override int KarmiumIncome
		{
			get
			{
				return 10;
			}
		}

		protected override int KarmiumMiningTime
		{
			get
			{
				return 1;
			}
		}

		protected override float TimeLimit
		{
			get
			{
				return 1800f;
			}
		}

		/// <summary>
		/// Limits what the player can build in this mission to these nine unit types.
		/// </summary>
		public DesertGhostPC()
		{
			this.AvailableToProduce = new UnitTypeList
			{
				Units.Marine,
				Units.Bazooka,
				Units.Mortar,
				Units.Mech,
				Units.Helicopter,
				Units.HumanTurret,
				Units.AntiAircraftGun,
				Units.Kazarma,
				Units.Factory
			};
		}

		protected override void Awake()
		{
			base.Awake();

			// Copied here so that methods can work against the IUnitGroup interface rather than
			// the serialized concrete type.
			this.MarineHeroGroup = this.MMarineHeroGroup;
			this.HelicopterHeroGroup = this.MHelicopterHeroGroup;
			this.PlayerBaseGroup = this.MPlayerBaseGroup;

			this.AlienTransport = this.MAlienTransport;
			this.AlienGhost1 = this.MAlienGhost1;
			this.AlienGhost2 = this.MAlienGhost2;
			this.AlienGhost3 = this.MAlienGhost3;
			this.DynoGroup01 = this.MDynoGroup01;
			this.DynoGroup02 = this.MDynoGroup02;
			this.DynoGroup03 = this.MDynoGroup03;
			this.AlienWallGroup = this.MAlienWallGroup;

			this.Timers = CompositionRoot.GetTimers();

			var resManager = CompositionRoot.GetResourceManager();
			var obj = resManager.CreatePrefabInstance(Views.DesertGhostView);
			this.View = obj.GetComponentAs<IDesertGhostViewPC>();
			
			// Places the mission's view under the dialog panel; every dialog and objective call in
			// this class goes through this View.
			this.View.SetParent(this.MissionUIRoot.DialogPanel);

			// Collected once, here; TurnOnSpawners starts them only after the intro chain
			// finishes.
			this.Spawners = new List<SimpleSpawner>(GameObject.FindObjectsOfType<SimpleSpawner>());

			// Disabling the later-wave groups is not done inline but handed to ExecuteManager to
			// run on the last Awake; they stay hidden until the Run chain enables them.
			this.ExecuteManager.RunOnLastAwake(this.HideAlienReinforcement);
			CompositionRoot.SetCurrentMission(this);
		}

		public override void Run()
		{
			base.Run();
			Analytics.StartMission(MissionType);

			// With the values shown, the player starts with 1200 Karmium and gains the blue or
			// green container's Karmium when that container is collided with.
			this.Karmium = DesertGhostPC.StartKarmiumValue;

			this.BlueBonusContainer = (BlueBonusContainer)this.UnitRepository.FirstOrDefault(Units.BlueBonusContainer);
			this.BlueBonusContainer.WaitForCollide().Done(() =>
			{
				this.Karmium += this.BlueBonusContainer.Karmium;
			});

			this.GreenBonusContainer = (GreenBonusContainer)this.UnitRepository.FirstOrDefault(Units.GreenBonusContainer);
			this.GreenBonusContainer.WaitForCollide().Done(() =>
			{
				this.Karmium += this.GreenBonusContainer.Karmium;
			});
			
			// The orange container gets no Karmium handler; its collision is the victory trigger
			// in AddContainerPickedConsequences.
			this.OrangeBonusContainer = (OrangeBonusContainer)this.UnitRepository.FirstOrDefault(Units.OrangeBonusContainer);

			// All outcome chains are attached before the cutscene starts, so a loss or a win can
			// happen at any later point in the sequence.
			var angelaDeath = this.AddAngelaDeathConsequences();
			var markusDeath = this.AddMarkusDeathConsequences();
			var missionTimeoutConsequences = this.AddMissionTimeoutConsequences();
			var addContainerPickedConsequences = this.AddContainerPickedConsequences();
			var earthCommandCenterConsequences = this.AddEarthCommandCenterDestructionConsequences();

			Deferred.Race(angelaDeath, markusDeath, missionTimeoutConsequences, addContainerPickedConsequences, earthCommandCenterConsequences);

			// Subscribed before WaitForTrapReached creates the deferred; OnTrapReached skips a
			// detection while TrapReached is null.
			this.TrapRadar.Detected += OnTrapReached;

			this.AlienWallGroup.Enable();

			WaitForTrapReached().Done(this.StartDynoAttack);

			this.AlienGhost1.Enable();
			this.AlienGhost1.GetFirst().ShowMarker(EUnitMarkers.TargetBeacon);
			this.OrangeContainerMarker.Show();

			// Input stays disabled until the chain below reaches UserInput.Enable, after the intro
			// dialogs and camera moves.
			this.UserInput.Disable();
			this.HUDView.ShowLetterbox();
			this.HUDView.HideInfoPanel();
			this.OrangeBonusContainer.ShowMarker(EUnitMarkers.DestinationBeacon);
			
			this.GameCamera.MoveTo(this.OrangeBonusContainer.GroundPosition);
			// In this chain, Then steps wait on the promise they return, such as a dialog, a
			// camera move, a destination or a ghost escape, while Done steps run as soon as they
			// are reached. After the intro, AlienGhost1 becomes immortal once it drops below half
			// health, and the transport appears and follows it to MechPoint1, where the ghost is
			// removed. The same pattern repeats for ghost 2 at MechPoint2 and ghost 3 at
			// MechPoint3. Ghost 3 needs two escapes, at 75% and then at 50%, before the wall group
			// dies.
			this.GameCamera.AnimatedZoomTo(10, 1)
				.Then(this.View.ShowPickContainersDialog)
				.Then(() => this.GameCamera.AnimatedMoveTo(this.AlienGhost1.GroupPivot, 1))
				.Then(this.View.ShowDestroyGhostDialog)
				.Then(() => this.GameCamera.AnimatedZoomTo(0, 1))
				.Done(() => this.HUDView.HideLetterbox())
				.Then(() => this.GameCamera.AnimatedMoveTo(this.PlayerBaseMarker.Position + new Vector3(0, 0, 5), 1.1f))
				.Done(() => this.HUDView.ShowInfoPanelAnimated())
				.Done(this.UserInput.Enable)
				.Done(this.OrangeContainerMarker.Hide)
				.Then(this.View.AddDestroyGhostObjective)
				.Then(this.View.AddPickContainerObjective)
				.Done(this.StartKarmiumMining)
				.Done(this.StartTimer)
				.Done(this.TurnOnSpawners)
				.Then(this.WaitForGhostEscape1)
				.Done(() => this.AlienGhost1.SetImmortal(true))
			
				.Done(this.AlienTransport.Enable)
				.Done(() => this.AlienTransport.SetImmortal(true))
				.Done(() => this.AlienTransport.Move(this.AlienTransportShowPoint.Position))
			
				.Then(this.View.ShowGhostBreakedDialog)
				.Then(this.View.ShowPyramidDialog)
				.Done(() => this.AlienTransport.Follow(this.AlienGhost1.GetFirst()))
				.Then(() => this.AlienTransport.WaitForDestinationReached(this.MechPoint1))
				.Done(this.AlienGhost1.Disable)
				.Done(this.AlienGhost1.Die)
				.Done(() => this.AlienTransport.Follow(this.AlienGhost2.GetFirst()))
			
				.Then(() => this.AlienTransport.WaitForDestinationReached(this.MechPoint2))
				.Done(this.AlienGhost2.Enable)
				.Then(this.View.ShowPyramidCarryGhostDialog)
				.Done(() => this.AlienTransport.Move(this.AlienTransportHidePoint.Position))
				.Then(this.WaitForGhostEscape2)
				.Done(() => this.AlienGhost2.SetImmortal(true))
				.Done(() => this.AlienTransport.Move(this.AlienTransportShowPoint.Position))
				.Then(() => this.AlienTransport.WaitForDestinationReached(this.AlienTransportShowPoint))
				.Then(this.View.ShowGetMoreInfoDialog)
				.Done(() => this.AlienTransport.Follow(this.AlienGhost2.GetFirst()))
			
				.Then(() => this.AlienTransport.WaitForDestinationReached(this.MechPoint2))
				.Done(this.AlienGhost2.Disable)
				.Done(this.AlienGhost2.Die)
				.Done(() => this.AlienTransport.Follow(this.AlienGhost3.GetFirst()))
			
				.Then(() => this.AlienTransport.WaitForDestinationReached(this.MechPoint3))
				.Done(this.AlienGhost3.Enable)
				.Then(this.View.ShowTakeOrangeContainerDialog)
				.Done(() => this.AlienTransport.Move(this.AlienTransportHidePoint.Position))
				.Then(() => this.AlienTransport.WaitForDestinationReached(this.AlienTransportHidePoint))
				.Then(WaitForGhostEscape3)
				.Then(WaitForGhostEscape4)
				.Done(() => this.AlienGhost3.SetImmortal(true))
				.Done(() => this.AlienTransport.Follow(this.AlienGhost3.GetFirst()))
				.Then(() => this.AlienTransport.WaitForDestinationReached(this.MechPoint3))
				.Done(this.AlienGhost3.Disable)
				.Done(this.AlienGhost3.Die)
				.Done(() => this.AlienTransport.Move(this.AlienTransportHidePoint.Position))
				.Done(() => this.AlienWallGroup.Die());
		}

		/// <summary>
		/// Polls ghost health every frame; this is the only place the GhostEscape deferreds get
		/// resolved.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			this.TrackGhost();
		}

		/// <summary>
		/// Hides every Dyno group, the second and third ghosts and the transport; StartDynoAttack
		/// and the Run chain enable them later.
		/// </summary>
		private void HideAlienReinforcement()
		{
			this.DynoGroup01.Disable();
			this.DynoGroup02.Disable();
			this.DynoGroup03.Disable();
			this.AlienGhost2.Disable();
			this.AlienGhost3.Disable();
			this.AlienTransport.Disable();
		}
		
		/// <summary>
		/// Victory path: it stops the mission, clears the objectives and pauses, then resumes only
		/// while the camera pans and the final dialog shows. It pauses again before ShowVictory,
		/// and Win runs after that dialog completes.
		/// </summary>
		private IPromise AddContainerPickedConsequences()
		{
			IPromise addContainerPickedConsequences = this.OrangeBonusContainer.WaitForCollide();
			addContainerPickedConsequences
				.Done(this.StopMission)
				.Done(this.OrangeBonusContainer.HideMarkers)
				.Done(() => this.View.RemoveAllObjectives())
				.Done(this.Pause)
				.Done(() => this.UserInput.Disable())
				.Done(() => HUDView.ShowLetterbox())
				.Done(() => this.GameCamera.AnimatedZoomTo(25, 1))
				.Then(() => this.GameCamera.AnimatedMoveTo(this.OrangeContainerMarker.Position, 1))
				.Done(this.Resume)
				.Then(this.View.ShowFinalDialog)
				.Done(this.AudioManager.Shutdown)
				.Done(this.HUDView.Hide)
				.Done(() => HUDView.HideLetterbox())
				.Done(() => this.GameCamera.AnimatedZoomTo(0, 1))
				.Done(this.Pause)
				.Then(this.View.ShowVictory)
				.Done(this.Win);
			return addContainerPickedConsequences;
		}

		/// <summary>
		/// Defeat path for a member of the helicopter hero group dying. The camera zooms and pans
		/// to the group, and the game resumes for the dialog and then pauses again. The result of
		/// the ShowDefeat dialog is passed on to Defeat.
		/// </summary>
		private IPromise AddAngelaDeathConsequences()
		{
			IPromise angelaDeath = this.HelicopterHeroGroup.WaitForMemberDying();
			angelaDeath
				.Done(this.StopMission)
				.Then(() => this.View.RemoveAllObjectives())
				.Done(this.Pause)
				.Done(() => this.HUDView.ShowLetterbox())
				.Done(() => this.GameCamera.AnimatedZoomTo(25, 1))
				.Then(() => this.GameCamera.AnimatedMoveTo(this.HelicopterHeroGroup.GroupPivot, 1))
				.Done(this.Resume)
				.Then(this.View.ShowHelicopterDeadDialog)
				.Done(this.Pause)
				.Done(() => this.AudioManager.Shutdown())
				.Then(this.HUDView.HideInfoPanelAnimated)
				.Then(() => this.View.ShowDefeat().Done((result) => this.Defeat(result)))
				.Done(() => this.HUDView.HideLetterbox());
			return angelaDeath;
		}

		/// <summary>
		/// Same sequence as the helicopter case, but keyed to the marine hero group and its
		/// dead-hero dialog.
		/// </summary>
		private IPromise AddMarkusDeathConsequences()
		{
			IPromise markusDeath = this.MarineHeroGroup.WaitForMemberDying();
			markusDeath
				.Done(this.StopMission)
				.Then(() => this.View.RemoveAllObjectives())
				.Done(this.Pause)
				.Done(() => this.HUDView.ShowLetterbox())
				.Done(() => this.GameCamera.AnimatedZoomTo(25, 1))
				.Then(() => this.GameCamera.AnimatedMoveTo(this.MarineHeroGroup.GroupPivot, 1))
				.Done(this.Resume)
				.Then(this.View.ShowMarineDeadDialog)
				.Done(this.Pause)
				.Done(() => this.AudioManager.Shutdown())
				.Then(this.HUDView.HideInfoPanelAnimated)
				.Then(() => this.View.ShowDefeat().Done((result) => this.Defeat(result)))
				.Done(() => this.HUDView.HideLetterbox());
			return markusDeath;
		}

		/// <summary>
		/// Same defeat sequence, keyed to the player base group; the camera target is offset by 5
		/// on z, as in the intro's final move to the base marker.
		/// </summary>
		private IPromise AddEarthCommandCenterDestructionConsequences()
		{
			IPromise earthCommandCenterConsequences = this.PlayerBaseGroup.WaitForMemberDying();
			earthCommandCenterConsequences
				.Done(this.StopMission)
				.Then(() => this.View.RemoveAllObjectives())
				.Done(this.Pause)
				.Done(() => this.HUDView.ShowLetterbox())
				.Done(() => this.GameCamera.AnimatedZoomTo(25, 1))
				.Then(() => this.GameCamera.AnimatedMoveTo(this.PlayerBaseGroup.GroupPivot + new Vector3(0, 0, 5), 1))
				.Done(this.Resume)
				.Then(this.View.ShowPlayerBaseDestroyedDialog)
				.Done(this.Pause)
				.Done(() => this.AudioManager.Shutdown())
				.Then(this.HUDView.HideInfoPanelAnimated)
				.Then(() => this.View.ShowDefeat().Done((result) => Defeat(result)))
				.Done(() => this.HUDView.HideLetterbox());
			return earthCommandCenterConsequences;
		}

		/// <summary>
		/// The timeout promise comes from the base Mission's WaitForTimeEnd. Unlike the other
		/// defeat paths, there is no pan to a unit and no Resume before the timeout dialog.
		/// </summary>
		private IPromise AddMissionTimeoutConsequences()
		{
			IPromise missionTimeoutConsequences = this.WaitForTimeEnd();
			missionTimeoutConsequences
				.Done(this.StopMission)
				.Then(() => this.View.RemoveAllObjectives())
				.Done(this.Pause)
				.Done(() => this.HUDView.ShowLetterbox())
				.Done(() => this.GameCamera.AnimatedZoomTo(25, 1))
				.Then(this.View.ShowMissionTimeOutDialog)
				.Done(() => this.AudioManager.Shutdown())
				.Then(this.HUDView.HideInfoPanelAnimated)
				.Then(() => this.View.ShowDefeat().Done((result) => this.Defeat(result)))
				.Done(() => this.HUDView.HideLetterbox());
			return missionTimeoutConsequences;
		}

		/// <summary>
		/// Each call replaces TrapReached with a fresh deferred; only the promise from the latest
		/// call can be resolved.
		/// </summary>
		private IPromise WaitForTrapReached()
		{
			this.TrapReached = new Deferred();
			return this.TrapReached.Promise();
		}

		private void OnTrapReached(IUnit unit)
		{
			if (this.TrapReached != null)
			{
				this.TrapReached.Resolve();
				this.TrapReached = null;
			}
		}

		/// <summary>
		/// Escape is passed by ref so that nulling it clears the caller's field and stops further
		/// checks. The comparison is strict: with MaxHealth 1000 and healthShare 0.75, it resolves
		/// only once Health goes below 750, and not at exactly 750.
		/// </summary>
		private void TrackGhostHealth(IUnit ghost, ref Deferred escape, float healthShare)
		{
			if (ghost.Health < ghost.Properties.Get<GameProperties.MaxHealth>().Value * healthShare)
			{
				escape.Resolve();
				escape = null;
			}
		}

		/// <summary>
		/// The three groups attack in waves. Each later group is enabled and sent toward the orange
		/// container only after the previous group has fully died.
		/// </summary>
		private void StartDynoAttack()
		{
			DynoGroup01.Enable();
			DynoGroup01.AggressiveMove(this.OrangeBonusContainer.GroundPosition);
			DynoGroup01.WaitForGroupDied()
				.Done(DynoGroup02.Enable)
				.Done(() => DynoGroup02.AggressiveMove(this.OrangeBonusContainer.GroundPosition))
				.Then(DynoGroup02.WaitForGroupDied)
				.Done(DynoGroup03.Enable)
				.Done(() => DynoGroup03.AggressiveMove(this.OrangeBonusContainer.GroundPosition))
				.Then(DynoGroup03.WaitForGroupDied);
		}

		/// <summary>
		/// Checks run in field order within one frame. A null field is skipped, so a ghost is
		/// checked only while its escape step is pending in the Run chain.
		/// </summary>
		private void TrackGhost()
		{
			if (GhostEscape1 != null)
			{
				TrackGhostHealth(AlienGhost1.GetFirst(), ref GhostEscape1, 0.5f);
			}

			if (GhostEscape2 != null)
			{
				TrackGhostHealth(AlienGhost2.GetFirst(), ref GhostEscape2, 0.5f);
			}

			if (GhostEscape3 != null)
			{
				TrackGhostHealth(AlienGhost3.GetFirst(), ref GhostEscape3, 0.75f);
			}

			if (GhostEscape4 != null)
			{
				TrackGhostHealth(AlienGhost3.GetFirst(), ref GhostEscape4, 0.5f);
			}
		}

		/// <summary>
		/// Called from the Run chain at the moment the escape becomes relevant; any damage taken
		/// before this call does not resolve it until the next frame's check.
		/// </summary>
		private IPromise WaitForGhostEscape1()
		{
			GhostEscape1 = new Deferred();
			return GhostEscape1.Promise();
		}

		private IPromise WaitForGhostEscape2()
		{
			GhostEscape2 = new Deferred();
			return GhostEscape2.Promise();
		}

		private IPromise WaitForGhostEscape3()
		{
			GhostEscape3 = new Deferred();
			return GhostEscape3.Promise();
		}

		private IPromise WaitForGhostEscape4()
		{
			GhostEscape4 = new Deferred();
			return GhostEscape4.Promise();
		}

		/// <summary>
		/// Runs once, from the intro chain, after the objectives are added and the timer has
		/// started.
		/// </summary>
		private void TurnOnSpawners()
		{
			foreach (var spawner in this.Spawners)
			{
				spawner.StartSequence();
			}
		}
	}
}
