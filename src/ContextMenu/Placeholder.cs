using System;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Utils;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;

namespace Mars.ContextMenu
{
    /// <summary>
    /// A free spot where a turret (TurretPlaceholder) or a building (BuildingPlaceholder) can be
    /// built. Its context menu offers the types of its kind that the missions build; a menu item
    /// the mission's Karmium pays for is built at once on the spot, and the placeholder leaves
    /// after BuildTime.
    /// It is a unit of the repository while enabled, but of no side: no one targets it, and hits
    /// and orders change nothing. Markers go to the PlaceholderBehaviour on the same object.
    /// </summary>
    public class Placeholder : MonoBehaviour, IUnit, IContextMenu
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

        public Units UnitType
        {
            get { return Type; }
        }

        public Fractions Fraction { get; set; }

        public UnitProperties Properties { get; private set; }

        public LocationArea WeaponArea
        {
            get { return LocationArea.None; }
        }

        public LocationArea MovementArea
        {
            get { return LocationArea.None; }
        }

        public Transform Transform
        {
            get { return transform; }
        }

        public Vector3 GroundPosition
        {
            get { return new Vector3(transform.position.x, 0, transform.position.z); }
        }

        public float Health
        {
            get { return 0; }
        }

        public float DeferredDamage { get; set; }

        public bool Immortal
        {
            get { return true; }
            set { }
        }

        public bool IsMarkedAsSelected
        {
            get { return false; }
        }

        public bool IsSelectable
        {
            get { return false; }
            set { }
        }

        private Deferred DeferredMenuClick = new Deferred();
        private Deferred DeferredMenuItemClick = new Deferred();
        private Units FingerUnitType;

        private IUnitBehaviour UnitBehaviour;
        private IUnitRepository UnitRepository;
        private IMission Mission;
        private IPriceProvider PriceProvider;
        private IResourceManager ResourceManager;
        private ITimers Timers;
        private GameCamera CameraGame;
        private AudioManager AudioManager;
        private MissionUIRoot MissionUIRoot;

        public Placeholder()
        {
            Properties = new UnitProperties(this);
        }

        private void Awake()
        {
            UnitBehaviour = gameObject.GetComponentAs<IUnitBehaviour>();
            UnitRepository = CompositionRoot.GetUnitRepository();
            PriceProvider = CompositionRoot.GetConfiguration();
            ResourceManager = CompositionRoot.GetResourceManager();
            Timers = CompositionRoot.GetTimers();
            CameraGame = CompositionRoot.GetGameCamera();
            AudioManager = CompositionRoot.GetAudioManager();
            MissionUIRoot = CompositionRoot.GetMissionUIRoot();

            Fraction = Fractions.Neutral;
            CompositionRoot.GetCurrentMission(mission => {
                                                  Mission = mission;
                                              });
        }

        private void OnEnable()
        {
            BuildInProgress = false;
            UnitRepository.Add(this);
        }

        private void OnDisable()
        {
            UnitRepository.Remove(this);
        }

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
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

        public Vector3 GetDefaultAimPoint()
        {
            return transform.position;
        }

        public Vector3 GetClosestAimPoint(Vector3 position)
        {
            return transform.position;
        }

        public void ShowMarker(EUnitMarkers marker)
        {
            UnitBehaviour.Marker.Show(marker);
        }

        public void HideMarker(EUnitMarkers marker)
        {
            UnitBehaviour.Marker.Hide(marker);
        }

        public void HideMarkers()
        {
            UnitBehaviour.Marker.HideMarkers();
        }

        public bool IsDead()
        {
            return false;
        }

        public bool IsDying()
        {
            return false;
        }

        public void Follow(IUnit target)
        {
        }

        public void Move(Vector3 position)
        {
        }

        public void AggressiveMove(IRoute route)
        {
        }

        public void AggressiveMove(Vector3 position)
        {
        }

        public void Attack(IUnit unit)
        {
        }

        public void TakeHit(float damage)
        {
        }

        public void TakeHit(HitInfo info)
        {
        }

        public void Die()
        {
        }

        public void ShowHealthBar()
        {
        }

        public void ToggleMode()
        {
        }

        /// <summary>
        /// The types a placeholder of this kind offers.
        /// </summary>
        private Units[] MenuItems
        {
            get
            {
                if (Type == Units.BuildingPlaceholder) {
                    return new[] { Units.Kazarma, Units.Factory };
                }
                return new[] { Units.HumanTurret, Units.AntiAircraftGun };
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
