using System;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Utils;
using Mars.Mission;
using Mars.UI;
using UnityEngine;

namespace Mars.ContextMenu
{
    /// <summary>
    /// A free spot where a turret (TurretPlaceholder) or a building (BuildingPlaceholder) can be
    /// built. Its context menu offers the three types of its kind; a menu item the mission's
    /// Karmium pays for is built at once on the spot, and the placeholder leaves after BuildTime.
    /// It belongs to no side, so no one targets it.
    /// </summary>
    public class Placeholder : BaseUnit, IContextMenu
    {
        /// <summary>
        /// Seconds from the build order until the placeholder leaves the built unit's spot.
        /// </summary>
        private const float BuildTime = 1f;

        public event Action MenuHiding = () => {};
        public event Action<IPriceProvider, Vector2> MenuShowing = (priceProvider, position) => {};
        public event Action<Units, bool> LockStatusUpdated = (unitType, status) => {};
        public event Action<IList<Units>> AvailableStatusUpdated = units => {};

        public event Action<Units> FingerTapShowing = unitType => {};
        public event Action FingerTapHiding = () => {};

        public event Action<Units, int> ItemCountShowing = (unitType, count) => {};
        public event Action<Units, float> ItemProgressUpdated = (unitType, value) => {};
        public event Action ItemCountHiding = () => {};

        /// <summary>
        /// TurretPlaceholder or BuildingPlaceholder, as the prefab says.
        /// </summary>
        public Units Type = Units.TurretPlaceholder;

        public bool BuildInProgress { get; private set; }

        public GameObject LastBuilded { get; private set; }

        public override Units UnitType
        {
            get { return Type; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.None; }
        }

        public Transform Transform
        {
            get { return transform; }
        }

        private Deferred DeferredMenuClick = new Deferred();
        private Deferred DeferredMenuItemClick = new Deferred();
        private Units FingerUnitType;

        private IMission Mission;
        private IPriceProvider PriceProvider;
        private IResourceManager ResourceManager;
        private ITimers Timers;
        private GameCamera CameraGame;
        private AudioManager AudioManager;
        private MissionUIRoot MissionUIRoot;

        protected override void Awake()
        {
            base.Awake();
            PriceProvider = CompositionRoot.GetConfiguration();
            ResourceManager = CompositionRoot.GetResourceManager();
            Timers = CompositionRoot.GetTimers();
            CameraGame = CompositionRoot.GetGameCamera();
            AudioManager = CompositionRoot.GetAudioManager();
            MissionUIRoot = CompositionRoot.GetMissionUIRoot();

            IsSelectable = false;
            Fraction = Fractions.Neutral;
            CompositionRoot.GetCurrentMission(mission => {
                                                  Mission = mission;
                                              });
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            BuildInProgress = false;
        }

        /// <summary>
        /// The unit is taken from the pool and stands on the spot at once, so LastBuilded is set
        /// when this returns. The promise resolves with it when the placeholder leaves.
        /// </summary>
        public IPromise<GameObject> Build(Units unitType)
        {
            var built = new Deferred<GameObject>();
            BuildInProgress = true;

            var unitGo = ResourceManager.GetFromPool(unitType);
            unitGo.transform.position = transform.position;
            unitGo.transform.rotation = transform.rotation;
            LastBuilded = unitGo;

            Timers.Wait(BuildTime)
                  .Done(Disable)
                  .Done(() => built.Resolve(unitGo));

            return built;
        }

        /// <summary>
        /// Placeholders of every side open their menu.
        /// </summary>
        public bool OnClick()
        {
            if (BuildInProgress)
                return true;

            UpdateLockStatus();
            AvailableStatusUpdated(Mission.AvailableToProduce);

            var panelPos = ViewHelper.WorldToPanelPosition(CameraGame.MainCamera, GroundPosition, MissionUIRoot.DialogPanel.rect.size);
            MenuShowing(PriceProvider, panelPos);

            Mission.KarmiumUpdated += UpdateLockStatus;

            DeferredMenuClick.Resolve();
            DeferredMenuClick = new Deferred();
            return true;
        }

        public IPromise WaitForClick()
        {
            return DeferredMenuClick;
        }

        /// <summary>
        /// Karmium is charged as in UnitFactory.Produce; a type the mission can't pay for is
        /// refused with the negative sound and the menu stays open.
        /// </summary>
        public void OnMenuItemClick(Units unitType)
        {
            var price = PriceProvider.GetPrice(unitType);
            if (Mission.Karmium - price < 0) {
                AudioManager.PlayOneShot(Sounds.Negative);
                return;
            }

            Mission.Karmium -= price;
            AudioManager.PlayOneShot(Sounds.ClickBuildMenu);
            HideMenu();
            Build(unitType);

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

        public void HideMenu()
        {
            Mission.KarmiumUpdated -= UpdateLockStatus;
            MenuHiding();
        }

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

        /// <summary>
        /// The types a placeholder of this kind offers.
        /// </summary>
        private Units[] MenuItems
        {
            get
            {
                if (Type == Units.BuildingPlaceholder) {
                    return new[] { Units.Kazarma, Units.Factory, Units.HumanLaboratory };
                }
                return new[] { Units.HumanTurret, Units.AntiAircraftGun, Units.HumanWall };
            }
        }

        /// <summary>
        /// As in UnitFactory: a type the mission does not offer is locked; otherwise it is unlocked
        /// once Karmium covers its price.
        /// </summary>
        private void UpdateLockStatus()
        {
            foreach (var unitType in MenuItems) {
                var available = Mission.AvailableToProduce.Contains(unitType) && Mission.Karmium >= PriceProvider.GetPrice(unitType);
                LockStatusUpdated(unitType, available);
            }
        }
    }
}
