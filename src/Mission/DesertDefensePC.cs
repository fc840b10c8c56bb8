/*
 * Scripts a defense mission as one long promise chain started in Run. The heroes walk to the base,
 * fight two alien waves, unlock production and bonus containers, and survive until the timer ends;
 * reinforcements and a last alien attack then lead to Win. Narrative beats are public
 * Func<IPromise> events that default to resolved promises. Separate chains call Defeat when the
 * base or a hero group loses a unit. Update spawns an alien guard wave once a player unit has
 * stayed in the alien base scanner for a set delay.
 */
using Evtebex.Async;
using Evtebex.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Mars.Mission
{
    public class DesertDefensePC
        : Mission
    {
        /// <summary>
        /// Assigned in Run after base.Run; the green and blue containers add to it once collected.
        /// </summary>
        const int StartKarmiumValue = 400;

        /// <summary>
        /// Wait between the top-left wave after the timer ends and the reinforcement spawn.
        /// </summary>
        const float MissionLastAttackDelay = 10f;
        /// <summary>
        /// Wait after the reinforcements reach the top-left spawner, before MissionCountdownEnded.
        /// </summary>
        const float MissionDebriefingTime = 10f;

        /// <summary>
        /// Delay given to AlienGuardTimer. The guard wave spawns only if a player unit stays in the
        /// scanner this long without every player unit leaving.
        /// </summary>
        const float AlienGuardDelay = 10f;

        public CommandCenter PlayerBase;

        public UnitGroup MarineHeroGroup;
        public UnitGroup HelicopterHeroGroup;

        public UnitGroup Reinforcement;
        public UnitGroup ContainersGroup;

        public UnitGroup PlayerBaseGroup;

        public UnitGroup AlienFirstAttackGroup;
        public UnitGroup AlienSecondAttackGroup;
        public UnitGroup AlienLastAttackGroup;

        public DestinationMarker PlayerBaseMarker;
        public DestinationMarker PlayerStartMarker;

        public BlueBonusContainer BlueBonusContainer;
        public GreenBonusContainer GreenBonusContainer;

        public EndlessSpawner TopLeftSpawner;
        public WaveSpawner GuardSpawner;

        public PresenceScanner AlienBaseScanner;

        /// <summary>
        /// Non-null only until the container sequence finishes. It is then made inert and cleared,
        /// which switches off the guard logic in Update.
        /// </summary>
        UpdateTimer AlienGuardTimer;

        /// <summary>
        /// Created on each call of WaitForReinforcement and resolved when the timer started there
        /// ends.
        /// </summary>
        Evtebex.Async.Deferred DeferredReinforcement;

        public List<WaveSpawner> Spawners;

        /// <summary>
        /// Each initializer keeps the event non-null. Invoking a multicast Func returns only the
        /// last subscriber's promise, so once handlers are added the chain waits on the most
        /// recently added one.
        /// </summary>
        public event System.Func<IPromise> MissionAccomplished = () => { return new Evtebex.Async.Deferred().Resolve(); };

        public event System.Func<IPromise> MissionFailed = () => { return new Evtebex.Async.Deferred().Resolve(); };
        public event System.Func<IPromise> MissionStarted = () => { return new Evtebex.Async.Deferred().Resolve(); };

        public event System.Func<IPromise> PlayerBaseDestroyed = () => { return new Evtebex.Async.Deferred().Resolve(); };

        public event System.Func<IPromise> HeroesToBaseMoving = () => { return new Evtebex.Async.Deferred().Resolve(); };
        public event System.Func<IPromise> EnemySpawned = () => { return new Evtebex.Async.Deferred().Resolve(); };
        public event System.Func<IPromise> EnemyKilled = () => { return new Evtebex.Async.Deferred().Resolve(); };
        public event System.Func<IPromise> ContainersShowing = () => { return new Evtebex.Async.Deferred().Resolve(); };

        public event System.Func<IPromise> MarineHeroDead = () => { return new Evtebex.Async.Deferred().Resolve(); };
        public event System.Func<IPromise> HelicopterHeroDead = () => { return new Evtebex.Async.Deferred().Resolve(); };
        public event System.Func<IPromise> MissionCountdownEnded = () => { return new Evtebex.Async.Deferred().Resolve(); };

        /// <summary>
        /// Kept aside in the constructor and assigned to AvailableToProduce only after the second
        /// alien wave dies. Until then Run leaves production empty.
        /// </summary>
        UnitTypeList AvailableUnits;

        public DesertDefensePC()
            : base()
        {
            AvailableUnits =
                new UnitTypeList()
                {
                    Units.Marine,
                    Units.Bazooka,
                    Units.Mortar,
                    Units.HumanTurret,
                    Units.AntiAircraftGun,
                    Units.Kazarma
                };
        }

        public override Missions MissionType
        {
            get
            {
                return Missions.DesertDefense;
            }
        }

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
                return 1800;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Timer bound to this game object; Update starts and cancels it.
            AlienGuardTimer = new UpdateTimer(gameObject);

            CompositionRoot.SetCurrentMission(this);
        }


        public override void Run()
        {
            base.Run();

            Karmium = StartKarmiumValue;

            // Nothing can be produced during the intro and the first two fights.
            AvailableToProduce = new UnitTypeList();

            // Loss chain: once the base group loses a unit, pan to it, wait, play
            // PlayerBaseDestroyed, shut down audio, then run MissionFailed and Defeat. Nothing
            // cancels it, so it can fire at any later point.
            PlayerBaseGroup
            .Spawn()
            .Then(PlayerBaseGroup.WaitForAnyDead)
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot, 1f);
            })
            .Then(() =>
            {
                return Timers.Wait(1f);
            })
            .Then(PlayerBaseDestroyed)
            .Done(AudioManager.Shutdown)
            .Then(MissionFailed)
            .Done(Defeat);

            // The same loss chain for the marine hero group, using MarineHeroDead.
            MarineHeroGroup
            .Spawn()
            .Then(MarineHeroGroup.WaitForAnyDead)
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1f);
            })
            .Then(() =>
            {
                return Timers.Wait(1f);
            })
            .Then(MarineHeroDead)
            .Done(AudioManager.Shutdown)
            .Then(MissionFailed)
            .Done(Defeat);

            // The same loss chain for the helicopter hero group, using HelicopterHeroDead.
            HelicopterHeroGroup
            .Spawn()
            .Then(HelicopterHeroGroup.WaitForAnyDead)
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(HelicopterHeroGroup.GroupPivot, 1f);
            })
            .Then(() =>
            {
                return Timers.Wait(1f);
            })
            .Then(HelicopterHeroDead)
            .Done(AudioManager.Shutdown)
            .Then(MissionFailed)
            .Done(Defeat);

            // Main script: each Then waits for the promise returned by the previous step.
            // UserInput.Disable is repeated after each narrative event so input stays locked
            // through the camera moves that follow.
            MarineHeroGroup
            .Spawn()
            .Then(HelicopterHeroGroup.Spawn)
            .Done(UserInput.Disable)

            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1f);
            })
            .Then(MissionStarted)
            .Done(UserInput.Disable)
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(PlayerBaseMarker.Position, 1f);
            })
            .Done(PlayerBaseMarker.Show)
            .Then(HeroesToBaseMoving)
            .Done(UserInput.Disable)
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 0.5f);
            })
            .Done(UserInput.Enable)

            // ожидаем достижения героями базы
            .Then(() =>
            {
                // The heroes move under player control here; the chain resumes only when the
                // marine group reaches the base marker.
                return MarineHeroGroup.WaitForDestinationReached(PlayerBaseMarker);
            })
            .Done(PlayerBaseMarker.Hide)

            // Спавн первой атакующей группы
            .Then(AlienFirstAttackGroup.Spawn)
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(AlienFirstAttackGroup.GroupPivot, 0.5f);
            })
            .Then(EnemySpawned)
            .Done(UserInput.Disable)
            // показть игроку врагов

            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 0.5f);
            })

            .Then(() =>
            {
                // The first wave heads for the base marker. The second wave instead targets the
                // marine heroes' pivot as it stands when that wave spawns.
                return AlienFirstAttackGroup.AggressiveMove(PlayerBaseMarker.Position);
            })
            .Done(UserInput.Enable)
            .Then(AlienFirstAttackGroup.WaitForDeath)

            // Спавн второй атакующей группы
            .Then(AlienSecondAttackGroup.Spawn)
            .Then(() =>
            {
                return AlienSecondAttackGroup.AggressiveMove(MarineHeroGroup.GroupPivot);
            })
            .Then(AlienSecondAttackGroup.WaitForDeath)
            .Done(UserInput.Disable)
            .Done(MarineHeroGroup.Stop)
            .Done(HelicopterHeroGroup.Stop)
            .Then(() =>
            {
                return Timers.Wait(2.0f);
            })
            .Done(MarineHeroGroup.Stop)
            .Done(HelicopterHeroGroup.Stop)

            // Vozvrat
            .Then(EnemyKilled)
            .Done(UserInput.Disable)
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(PlayerBaseMarker.Position, 0.5f);
            })
            .Then(() =>
            {
                return Timers.Wait(0.5f);
            })
            .Done(() => AvailableToProduce = AvailableUnits)
            .Then(() =>
            {
                return Timers.Wait(1.0f);
            })

            .Then(ContainersShowing)
            .Done(UserInput.Disable)
            // показать контейнеры
            .Then(ContainersGroup.Spawn)
            .Done(() =>
            {
                // Collision handlers are attached only after the containers spawn. Example: a
                // balance of 400 plus a container worth 100 gives 500.
                GreenBonusContainer
                .WaitForCollide()
                .Done(() =>
                {
                    Karmium = Karmium + GreenBonusContainer.Karmium;
                });
            })
            .Done(() =>
            {
                BlueBonusContainer
                .WaitForCollide()
                .Done(() =>
                {
                    Karmium = Karmium + BlueBonusContainer.Karmium;
                });
            })
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(GreenBonusContainer.GroundPosition, 1.0f);
            })
            .Then(() =>
            {
                return Timers.Wait(1.0f);
            })
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(BlueBonusContainer.GroundPosition, 1.0f);
            })
            .Then(() =>
            {
                return Timers.Wait(1.0f);
            })
            .Then(() =>
            {
                return GameCamera.AnimatedMoveTo(PlayerBaseMarker.Position, 1.0f);
            })
            .Done(UserInput.Enable)

            .Done(AlienGuardTimer.SetNOOP)
            .Done(() => { AlienGuardTimer = null; })

            .Done(StartKarmiumMining)
            .Done(TurnOnSpawners)
            .Then(WaitForReinforcement)
            .Done(() => TopLeftSpawner.SpawnWave(0))
            .Then(() =>
            {
                return Timers.Wait(MissionLastAttackDelay);
            })
            .Then(Reinforcement.Spawn)
            .Then(AlienLastAttackGroup.Spawn)
            .Then(() =>
            {
                return AlienLastAttackGroup.AggressiveMove(Reinforcement.GroupPivot);
            })
            .Done(UserInput.Disable)
            .Then(() =>
            {
                // Units[0] requires the reinforcement group to hold at least one unit after
                // spawning. The camera then follows that unit while the group moves.
                return GameCamera.AnimatedMoveTo(Reinforcement.Units[0].GroundPosition, 1f);
            })
            .Done(() =>
            {
                GameCamera.FollowUnit(Reinforcement.Units[0]);
            })
            .Then(() =>
                {
                    return Reinforcement.AggressiveMove(
                        TopLeftSpawner.transform.position);
                })
                .Then(() =>
                {
                    return Timers.Wait(MissionDebriefingTime);
                })
            .Then(MissionCountdownEnded)
               .Then(() =>
               {
                   return Timers.Wait(3.0f);
               })

            .Done(UserInput.Enable)
        .Done(AudioManager.Shutdown)
        .Then(MissionAccomplished)
        .Done(Win);
        }

        protected override void Update()
        {
            base.Update();

            // Runs every frame. If the guard timer is ticking but no player unit is in the
            // scanner, the timer is cancelled. If it is idle and a player unit is present, it
            // restarts with AlienGuardDelay, so leaving and re-entering restarts the full delay.
            var hasFriends = AlienBaseScanner.UnitWithFractionExists(Fractions.Player);

            var isCounterTicking = AlienGuardTimer != null && AlienGuardTimer.Type == TimerType.Regular;

            if (AlienGuardTimer != null && isCounterTicking && !hasFriends)
            {
                AlienGuardTimer.SetNOOP();
            }

            if (AlienGuardTimer != null && !isCounterTicking && hasFriends)
            {
                AlienGuardTimer.SetRegular(AlienGuardDelay, SpawnAlienGuard);
            }
        }

        void SpawnAlienGuard()
        {
            // Spawns wave 0 of the guard spawner each time the guard timer completes.
            GuardSpawner.SpawnWave(0);
        }

        IPromise WaitForReinforcement()
        {
            // A new deferred is made on each call and resolved when WaitForTimeEnd completes, so
            // the main chain waits out the timer before the final phase.
            DeferredReinforcement = new Evtebex.Async.Deferred();

            StartTimer();
            WaitForTimeEnd().Done(() => DeferredReinforcement.Resolve());

            return DeferredReinforcement.Promise();
        }

        void TurnOnSpawners()
        {
            // Starts every WaveSpawner in the inspector list; called once, together with mining,
            // after the containers are shown.
            foreach (var spawner in Spawners)
            {
                spawner.StartSequence();
            }
        }
    }
}
