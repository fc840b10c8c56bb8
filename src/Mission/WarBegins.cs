/*
 * Runs a mission that starts with fixed karmium and four producible unit types. The view is
 * created and parented in Awake. Run attaches three outcome chains before anything else: loss of
 * an alien command center member leads to victory, and the time limit or loss of a player base
 * member leads to defeat. Run then plays either the briefing followed by the mission body, or the
 * body alone. Chains use Then for steps that return promises and Done for side steps.
 */
using System.Collections.Generic;
using Evtebex.Async;
using Mars.UI;
using Evtebex.Collections;
using Evtebex.Utils;

namespace Mars.Mission
{
    public class WarBegins : Mission
    {
        /// <summary>
        /// Set as the karmium total in Run. The green bonus container adds its own Karmium once it
        /// is collided with.
        /// </summary>
        private const int StartKarmiumValue = 600;

        public UnityEngine.Transform CameraStartPoint;
        public UnitGroup2 AlienCommandCenterGroup;
        public UnitGroup2 PlayerBase;
        public UnitGroup2 EnemyTurrets;
        public UnitGroup2 AlienFactories;

        public AlienFactory WestAlienFactory;
        public AlienFactory EastAlienFactory;
        public AttackMarker WestAlienFactoryMarker;
        public AttackMarker EastAlienFactoryMarker;
        public AttackMarker AlienCommandCenterMarker;

        public GreenBonusContainer GreenBonusContainer;
        public List<SimpleSpawner> Spawners;
        private Deferred DeferredMissionLose;

        ZeroList<Units> AvailableAtStart;

        IWarBeginsView View;

        IResourceManager Resources;

        /// <summary>
        /// The list is built once here and assigned to AvailableToProduce when Run starts.
        /// </summary>
        public WarBegins()
        {
            AvailableAtStart = new UnitTypeList { Units.Marine, Units.Bazooka, Units.HumanTurret, Units.Kazarma };
        }

        public override Missions MissionType { get { return Missions.WarBegins; } }

        protected override int KarmiumIncome
        {
            get
            {
                return 10;
            }
        }

        protected override int KarmiumMiningTime { get { return 1; } }

        /// <summary>
        /// The view is created and registered here, before Run, because Run and every outcome chain
        /// call into View.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Resources = CompositionRoot.GetResourceManager();
            CompositionRoot.SetCurrentMission(this);
            UnityEngine.GameObject viewObj = Resources.CreatePrefabInstance<Views>(Views.WarBeginsView);
            View = viewObj.GetComponentAs<WarBeginsView>();
            View.SetParent(MissionUIRoot.DialogPanel);
        }
        protected override float TimeLimit { get { return 1800f; } }

        public override void Run()
        {
            base.Run();
            Analytics.StartMission(MissionType);

            Karmium = StartKarmiumValue;
            AvailableToProduce = AvailableAtStart;

            // This is a single collision wait, so the bonus is added at most once through this
            // chain.
            GreenBonusContainer.WaitForCollide().Done(() =>
            {
                Karmium += GreenBonusContainer.Karmium;
            });

            // All three outcome chains are attached before the briefing, so they stay armed
            // through the briefing and the whole mission.
            var alienBase = AddAlienBaseDeathConsequences();
            var timeout = AddMissionTimeoutConsequences();
            var earth = AddEarthCommandCenterDestructionConsequences();
            Deferred.Race(new[] { alienBase, timeout, earth });
            // This only removes the objective from the view and does not end the mission.
            AlienFactories.WaitForGroupDied().Then(View.RemoveDestroyBaseObjective);

            // When SkipBriefing is set, the body starts at once. Otherwise it starts only after
            // the briefing chain resolves.
            if (Game.SkipBriefing)
            {
                MissionBody();
            }
            else
            {
                Briefing().Then(MissionBody);
            }
        }

        /// <summary>
        /// Input is disabled and the camera is snapped first to the start point and then to the
        /// command center before the dialog chain. Input is re-enabled just before the letterbox is
        /// hidden, and the returned promise resolves at that last step.
        /// </summary>
        IPromise Briefing()
        {
            var alienBaseCommandCenter = AlienCommandCenterGroup.GetFirst();
            UserInput.Disable();
            GameCamera.MoveTo(CameraStartPoint.position);
            GameCamera.MoveTo(alienBaseCommandCenter.GroundPosition);
            AlienCommandCenterMarker.Show();

            HUDView.HideInfoPanel();
            HUDView.ShowLetterbox();
            var first = View.ShowFirstDialog()
                   .Done(WestAlienFactoryMarker.Show)
                   .Done(EastAlienFactoryMarker.Show)
                   .Then(() => GameCamera.AnimatedMoveTo(EastAlienFactory.GroundPosition, 1f))
                   .Done(AlienCommandCenterMarker.Hide)
                   .Then(View.ShowDestoryAlienBarracs)
                   .Then(() => GameCamera.AnimatedMoveTo(PlayerBase.GetFirst().GroundPosition, 1.5f))
                   .Done(WestAlienFactoryMarker.Hide)
                   .Done(EastAlienFactoryMarker.Hide)
                   .Done(UserInput.Enable)
                   .Then(HUDView.HideLetterbox);
            return first;
        }

        /// <summary>
        /// The dialog stays for 4 seconds before it is hidden. Mining and the timer start next, and
        /// the spawners are switched on 10 seconds after that.
        /// </summary>
        IPromise MissionBody()
        {
            GameCamera.MoveTo(PlayerBase.GetFirst().GroundPosition);
            IPromise timers = HUDView.ShowInfoPanelAnimated()
                                     .Then(() => View.AddCommandCenterObjective())
                                     .Then(() => View.AddBarracksObjective())
                                     .Then(() => View.ShowDestroyEnemyBaseDialog())
                                     .Then(() => Timers.Wait(4f))
                                     .Then(() => View.HideDialog())
                                     .Done(() => StartKarmiumMining())
                                     .Done(() => StartTimer())
                                     .Then(() => Timers.Wait(10f))
                                     .Done(() => TurnOnSpawners());
            return timers;
        }

        /// <summary>
        /// Builds the victory chain: remove objectives, block input, show the letterbox, pause,
        /// then zoom and move the camera to 5 units past the command center group's pivot on z.
        /// After that it resumes, waits 3 seconds, stops audio and the mission, shows victory, and
        /// calls Win. The root promise is returned, not the end of the chain.
        /// </summary>
        IPromise AddAlienBaseDeathConsequences()
        {
            var commandCenterDieTimer = AlienCommandCenterGroup.WaitForMemberDying();
            commandCenterDieTimer.Then(() => View.RemoveAllObjectives())
                                 .Done(() => UserInput.Disable())
                                 .Done(() => HUDView.ShowLetterbox())
                                 .Done(() => Pause())
                                 .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                                 .Then(() => GameCamera.AnimatedMoveTo(AlienCommandCenterGroup.GroupPivot + new UnityEngine.Vector3(0, 0, 5f), 1f))
                                 .Done(() => Resume())
                                 .Then(() => Timers.Wait(3f))
                                 .Done(() => AudioManager.Shutdown())
                                 .Then(() => HUDView.HideInfoPanelAnimated())
                                 .Done(() => StopMission())
                                 .Then(() => View.ShowVictory())
                                 .Done(() => HUDView.HideLetterbox())
                                 .Done(() => Win());
            return commandCenterDieTimer;
        }

        /// <summary>
        /// Builds the player base defeat chain. The game is paused, resumed for the camera move and
        /// dialog, then paused again before audio shutdown. The value returned by ShowDefeat is
        /// passed to Defeat.
        /// </summary>
        IPromise AddEarthCommandCenterDestructionConsequences()
        {
            var groupPromise = PlayerBase.WaitForMemberDying();
            groupPromise.Then(() => View.RemoveAllObjectives())
                        .Done(() => UserInput.Disable())
                        .Done(() => Pause())
                        .Done(() => HUDView.ShowLetterbox())

                        .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                        .Then(() => GameCamera.AnimatedMoveTo(PlayerBase.GroupPivot + new UnityEngine.Vector3(0, 0, 5f), 1f))
                        .Done(() => Resume())
                        .Then(() => View.ShowPlayerBaseDestroyedDialog())
                        .Done(() => Pause())
                        .Done(() => AudioManager.Shutdown())
                        .Then(() => HUDView.HideInfoPanelAnimated())
                        .Done(() => StopMission())
                        .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                        .Done(() => HUDView.HideLetterbox());

            return groupPromise;
        }

        /// <summary>
        /// This defeat chain has no camera move. The timeout dialog follows the zoom step, and the
        /// chain then ends like the base loss chain.
        /// </summary>
        IPromise AddMissionTimeoutConsequences()
        {
            var missionTimeoutPromise = WaitForTimeEnd();
            missionTimeoutPromise.Then(() => View.RemoveAllObjectives())
                                 .Done(() => UserInput.Disable())
                                 .Done(() => Pause())
                                 .Done(() => HUDView.ShowLetterbox())
                                 .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                                 .Then(() => View.ShowMissionTimeOutDialog())
                                 .Done(() => AudioManager.Shutdown())
                                 .Then(() => HUDView.HideInfoPanelAnimated())
                                 .Done(() => StopMission())
                                 .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                                 .Done(() => HUDView.HideLetterbox());

            return missionTimeoutPromise;
        }

        /// <summary>
        /// Starts every spawner in the list, in list order.
        /// </summary>
        void TurnOnSpawners()
        {
            for (int i = 0; i < Spawners.Count; i++)
            {
                Spawners[i].StartSequence();
            }
        }
    }
}
