/*
 * A player-owned production building sells units from a three-item context menu and builds them
 * one at a time. Produce deducts the price in Karmium and appends the unit type to a queue.
 * Whenever the factory is idle, Update starts the queue head with a one-second tween that slides a
 * pooled build collider forward and reports progress. On completion, the unit is taken from the
 * pool at the spawn point, removed from the queue and announced through UnitProduced. OnClick
 * opens the menu, refreshes lock and availability, and subscribes HideMenu to pause, scene-touch
 * and dying events, which HideMenu removes again. Deferreds let other code wait for a menu click
 * or a tap on a highlighted item. UnitInfo turns unit types into localization keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaikonForge.Tween;
using Mars.ContextMenu;
using Mars.UI;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mars
{
    public abstract class UnitFactory : BaseUnit, IContextMenu, IUnitFactory
    {
        /// <summary>
        /// Every event starts with an empty handler, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action ProductionStarted = () => {};
        public event Action ProductionCanceled = () => {};
        public event Action<float> ProductionProgressUpdated = progress => {};
        public event Action<IUnit> UnitProduced = unit => {};

        public event Action MenuHiding = () => {};
        public event Action<IPriceProvider, Vector2> MenuShowing = (priceProvider, position) => {};
        public event Action<Units, bool> LockStatusUpdated = (unitType, status) => {};
        public event Action<IList<Units>> AvailableStatusUpdated = units => {};

        public event Action<Units> FingerTapShowing = unitType => {};
        public event Action FingerTapHiding = () => { };

        public event Action<Units, int> ItemCountShowing = (unitType, count) => {};
        public event Action<Units, float> ItemProgressUpdated = (unitType, value) => {};
        public event Action ItemCountHiding = () => {};

        public override LocationArea WeaponArea
        {
            // With a weapon area of None, the factory never attacks. Its Ground movement area
            // makes it a target for weapons whose area includes Ground.
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }

        public Transform Transform
        {
            get { return transform; }
        }

        /// <summary>
        /// This must be set before the first build starts, because PrepareSpawnPoint calls GetPoint
        /// on it.
        /// </summary>
        public ISpawnPlace SpawnPlace { private get; set; }

        /// <summary>
        /// Subclasses choose the three unit types shown in the menu. OnClick and UpdateLockStatus
        /// use exactly these three.
        /// </summary>
        protected abstract Units MenuItem1 { get; }
        protected abstract Units MenuItem2 { get; }
        protected abstract Units MenuItem3 { get; }

        public Mars.GameProperties.MaxHealth MaxHealth = new Mars.GameProperties.MaxHealth();
        /// <summary>
        /// WaitForClick hands out this deferred. Each OnClick resolves it and replaces it, so every
        /// waiter is released by the next click only.
        /// </summary>
        private Deferred DeferredMenuClick = new Deferred();
        private Deferred DeferredMenuItemClick = new Deferred();
        /// <summary>
        /// This holds units that are paid for but not yet spawned. Index 0 is the one being built
        /// or about to be built.
        /// </summary>
        private IList<Units> UnitsToProduce = new ZeroList<Units>();

        /// <summary>
        /// Awake assigns this through a callback. Produce, OnClick and the lock checks read it.
        /// </summary>
        private Mars.Mission.IMission Mission;
        private IPriceProvider PriceProvider;
        private IResourceManager ResourceManager;

        private IGame Game;
        private Mars.UserInput.IUserInput UserInput;
        private GameCamera CameraGame;
        private AudioManager AudioManager;
        private MissionUIRoot MissionUIRoot;

        private DaikonForge.Tween.Tween<float> ProduceTween;

        private State CurrentState;
        private Units FingerUnitType;

        protected override void Awake()
        {
            base.Awake();
            PriceProvider = CompositionRoot.GetConfiguration();
            ResourceManager = CompositionRoot.GetResourceManager();

            Game = CompositionRoot.GetGame();
            UserInput = CompositionRoot.GetUserInput();
            CameraGame = CompositionRoot.GetGameCamera();
            AudioManager = CompositionRoot.GetAudioManager();
            MissionUIRoot = CompositionRoot.GetMissionUIRoot();

            IsSelectable = false;

            // The fraction is forced to Player, and OnClick accepts clicks only from that
            // fraction.
            Fraction = Fractions.Player;
            CompositionRoot.GetCurrentMission(mission => {
                                                  Mission = mission;
                                              });
            ProduceTween = new Tween<float>();
        }

        private enum State
        {
            Idle,
            ProduceInProgress
        }

        private void Update()
        {
            // Space cancels a build in progress. The tween stops and the spawn-point promise is
            // rejected, so the Done callback never runs. The unit stays at the queue head, and the
            // next frame starts building it again from zero.
            if (Input.GetKeyDown(KeyCode.Space) && ProduceTween.State == TweenState.Playing) {
                ProduceTween.Stop();
                DeferredSpawnPoint.Reject();
                CurrentState = State.Idle;
            }

            // The state changes to ProduceInProgress in the same frame, so later frames cannot
            // start a second build. Only the Done callback returns it to Idle.
            if (CurrentState == State.Idle && UnitsToProduce.Count > 0) {
                PrepareSpawnPoint(1).Done(point => {
                                              // The head is read again on completion. Produce only
                                              // appends, so this is the same type the tween was
                                              // reporting.
                                              var unitType = UnitsToProduce[0];
                                              var unit = InstantiateUnit(unitType, point);
                                              UnitsToProduce.RemoveAt(0);
                                              UnitProduced(unit);

                                              // The count is taken after removal. For example,
                                              // with three Marines queued, the menu shows 2 once
                                              // the first one spawns.
                                              var count = UnitInProductionCount(unit.UnitType);
                                              ShowItemCount(unit.UnitType, count);

                                              CurrentState = State.Idle;
                                          });
                ProductionStarted();

                CurrentState = State.ProduceInProgress;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Disabling mid-build cancels it the same way Space does.
            if (ProduceTween.State == TweenState.Playing) {
                ProduceTween.Stop();
                DeferredSpawnPoint.Reject();
                CurrentState = State.Idle;
            }
        }

        public void Produce(Units unitType)
        {
            var price = PriceProvider.GetPrice(unitType);
            // This equals Karmium < price. With 100 Karmium, a price of 120 is refused with the
            // negative sound, while a price of 100 is accepted and leaves 0. Payment is taken at
            // queue time, not when the unit spawns.
            if (Mission.Karmium - price < 0) {
                AudioManager.PlayOneShot(Sounds.Negative);
                return;
            }

            Mission.Karmium -= price;
            UnitsToProduce.Add(unitType);

            var count = UnitInProductionCount(unitType);
            ShowItemCount(unitType, count);
            AudioManager.PlayOneShot(Sounds.ClickBuildMenu);
        }

        /// <summary>
        /// The click is reported as handled (true) in both branches, and only a Player factory
        /// opens the menu.
        /// </summary>
        public bool OnClick()
        {
            if (Fraction != Fractions.Player)
                return true;

            UpdateLockStatus();
            AvailableStatusUpdated(Mission.AvailableToProduce);

            // The factory's ground position is projected through the main camera into the dialog
            // panel's coordinates, which gives the menu's anchor.
            var panelPos = ViewHelper.WorldToPanelPosition(CameraGame.MainCamera, GroundPosition, MissionUIRoot.DialogPanel.rect.size);

            MenuShowing(PriceProvider, panelPos);

            var count = UnitInProductionCount(MenuItem1);
            ShowItemCount(MenuItem1, count);

            count = UnitInProductionCount(MenuItem2);
            ShowItemCount(MenuItem2, count);

            count = UnitInProductionCount(MenuItem3);
            ShowItemCount(MenuItem3, count);

            UnitBehaviour.Marker.Show(EUnitMarkers.Selected);

            // HideMenu removes these same four handlers. While the menu is open, Karmium changes
            // refresh the lock states.
            Game.Paused += HideMenu;
            UserInput.SceneTouched += HideMenu;
            UnitBehaviour.Health.Dying += HideMenu;
            Mission.KarmiumUpdated += UpdateLockStatus;

            DeferredMenuClick.Resolve();
            DeferredMenuClick = new Deferred();
            return true;
        }

        public void OnMenuItemClick(Units unitType)
        {
            // Produce may have changed Karmium, so the locks are refreshed. If the bought type is
            // the one ShowFingerTap highlighted, its promise is resolved, renewed for the next
            // hint, and the hint is hidden.
            Produce(unitType);
            UpdateLockStatus();
            if (FingerUnitType == unitType) {
                DeferredMenuItemClick.Resolve();
                DeferredMenuItemClick = new Deferred();
                FingerTapHiding();
            }
        }

        public void OnSpaceAreaClick()
        {
            HideMenu();
        }

        public IPromise WaitForClick()
        {
            return DeferredMenuClick;
        }

        /// <summary>
        /// The type is stored so OnMenuItemClick can match it. The promise resolves when the player
        /// buys that type.
        /// </summary>
        public IPromise ShowFingerTap(Units unitType)
        {
            FingerTapShowing(unitType);
            FingerUnitType = unitType;
            return DeferredMenuItemClick.Promise();
        }

        public void ShowItemCount(Units unitType, int count)
        {
            ItemCountShowing(unitType, count);
        }

        public void HideMenu()
        {
            Game.Paused -= HideMenu;
            UserInput.SceneTouched -= HideMenu;
            UnitBehaviour.Health.Dying -= HideMenu;
            Mission.KarmiumUpdated -= UpdateLockStatus;

            UnitBehaviour.Marker.HideMarkers();
            MenuHiding();
        }

        private int UnitInProductionCount(Units unitType)
        {
            var result = 0;
            foreach (var unit in UnitsToProduce) {
                if (unit == unitType) {
                    result++;
                }
            }
            return result;
        }

        private Deferred<Vector3> DeferredSpawnPoint;
        /// <summary>
        /// The spawn point is fixed when the build starts. A pooled build collider is moved from
        /// the factory's position to 5 units along its forward vector as the tween runs from 0 to
        /// 1, so at 0.5 it sits 2.5 units ahead. The deferred is kept in a field so Update and
        /// OnDisable can reject it.
        /// </summary>
        private IPromise<Vector3> PrepareSpawnPoint(float duration)
        {
            DeferredSpawnPoint = new Deferred<Vector3>();
            var point = SpawnPlace.GetPoint();

            var collider = ResourceManager.GetFromPool<BuildColliders, Collider>(BuildColliders.KazarmaBuildCollider);
            collider.transform.position = transform.position;
            collider.transform.rotation = transform.rotation;
            ProduceTween.SetDuration(duration)
                        .SetStartValue(0.0f)
                        .SetEndValue(1.0f)
                        .OnExecute(value => {
                                       var newPosition = Vector3.Lerp(transform.position, transform.position + transform.forward * 5, value);
                                       collider.transform.position = newPosition;

                                       // Progress is always reported for the queue head, both per
                                       // item and overall.
                                       var unitType = UnitsToProduce[0];
                                       ItemProgressUpdated(unitType, value);
                                       ProductionProgressUpdated(value);
                                   })
                        .OnCompleted(tween => {
                                         // The collider is hidden before the promise resolves, so
                                         // the Done callback in Update runs with the build marker
                                         // already gone.
                                         collider.gameObject.SetActive(false);
                                         DeferredSpawnPoint.Resolve(point);
                                     })
                        .Play();

            return DeferredSpawnPoint;
        }

        private IUnit InstantiateUnit(Units unitType, Vector3 point)
        {
            // The unit is taken from the pool, placed at the spawn point facing the factory's
            // direction, and immediately ordered to move 4 units further along the factory's
            // forward vector.
            var unitGo = ResourceManager.GetFromPool(unitType);
            unitGo.transform.position = point;
            unitGo.transform.rotation = transform.rotation;

            var unit = unitGo.GetComponentAs<IUnit>();
            unit.Move(unit.GroundPosition + transform.forward * 4);
            return unit;
        }

        private void UpdateLockStatus()
        {
            UpdateItemLockStatus(MenuItem1);
            UpdateItemLockStatus(MenuItem2);
            UpdateItemLockStatus(MenuItem3);
        }

        private void UpdateItemLockStatus(Units unitType)
        {
            // Types missing from the mission's AvailableToProduce are reported false whatever the
            // Karmium. Available types are true only when Karmium covers the price: for example,
            // 50 Karmium against a price of 60 gives false.
            var available = Mission.AvailableToProduce.Contains(unitType);
            if (!available) {
                LockStatusUpdated(unitType, false);
                return;
            }

            available = Mission.Karmium >= PriceProvider.GetPrice(unitType);
            LockStatusUpdated(unitType, available);
        }
    }

    public class UnitInfo
    {
        private ILocalization Localization;

        public UnitInfo(ILocalization localization)
        {
            Localization = localization;
        }

        public string GetName(Units unitType)
        {
            // Name keys are the type's GetName result with a '#' prefix. Description keys come
            // from the fixed table below.
            var key = "#" + unitType.GetName();
            var result = Localization[key];
            return result;
        }

        public string GetDescription(Units unitType)
        {
            var key = string.Empty;

            switch (unitType) {
                case Units.Marine:
                    key = "#MarineDescription";
                    break;
                case Units.MarineHero:
                    key = "#MarkusDescription";
                    break;
                    
                case Units.Bazooka:
                    key = "#BazookaDescription";
                    break;
                case Units.BazookaHero:
                    key = "#RileyDillonDescription";
                    break;
                case Units.Mortar:
                    key = "#MortarDescription";
                    break;
                    
                case Units.Tank:
                    key = "#TankDescription";
                    break;
                case Units.TankHero:
                    key = "#MoritzDescription";
                    break;
                    
                case Units.Mech:
                    key = "#MechDescription";
                    break;
                case Units.MechHero:
                    key = "#RileyMechDescription";
                    break;
                    
                case Units.Helicopter:
                    key = "#HelicopterDescription";
                    break;
                case Units.HelicopterHero:
                    key = "#AngelaDescription";
                    break;
                    
                case Units.Kazarma:
                    key = "#KazarmaDescription";
                    break;
                case Units.Factory:
                    key = "#FactoryDescription";
                    break;
                case Units.HumanTurret:
                    key = "#HumanTurretDescription";
                    break;
                case Units.AntiAircraftGun:
                    key = "#AntiAircraftGunDescription";
                    break;
                case Units.CommandCenter:
                    key = "#CommandCenterDescription";
                    break;
                    
                case Units.AlienAirTurret:
                    key = "#AlienAirTurretDescription";
                    break;
                case Units.AlienAntenna:
                    key = "#AlienAntennaDescription";
                    break;
                case Units.AlienFactory:
                    key = "#AlienFactoryDescription";
                    break;
                case Units.AlienGenerator:
                    key = "#AlienGeneratorDescription";
                    break;
                case Units.AlienGunAntiunit:
                    key = "#AlienGunAntiunitDescription";
                    break;
                case Units.AlienLab:
                    key = "#AlienLabDescription";
                    break;
                case Units.AlienTransport:
                    key = "#AlienTransportDescription";
                    break;
                case Units.AlienTurret:
                    key = "#AlienTurretDescription";
                    break;
                case Units.AlienWall:
                    key = "#AlienWallDescription";
                    break;
                    
                case Units.Dyno:
                    key = "#DynoDescription";
                    break;
                case Units.Ghost:
                    key = "#GhostDescription";
                    break;
                case Units.Hunter:
                    key = "#HunterDescription";
                    break;
                case Units.Leader:
                    key = "#LeaderDescription";
                    break;
                case Units.Pterosaur:
                    key = "#PterosaurDescription";
                    break;
                case Units.Warrior:
                    key = "#WarriorDescription";
                    break;
                default:
                    // Types not listed in the switch look up an empty key.
                    key = string.Empty;
                    break;
            }

            return Localization[key];
        }
    }
}
