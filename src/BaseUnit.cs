/*
 * Abstract Unity component shared by every unit type. It registers the unit with the unit
 * repository while enabled and forwards commands, health access, markers and aim queries to the
 * IUnitBehaviour component on the same GameObject. Awake resolves both the repository and the
 * behaviour, so OnEnable and every forwarded call depend on Awake having run first; Unity calls
 * Awake before OnEnable on an active object. Subclasses supply the unit type and the weapon and
 * movement areas.
 */
using Evtebex.Utils;
using UnityEngine;
using Mars;
using Mars.UnitBehaviour;

namespace Mars
{
    public abstract class BaseUnit : MonoBehaviour, ITransformProvider, IUnit
    {
        public UnitProperties Properties { get; private set; }

        /// <summary>
        /// Runs when Unity creates the component, before Awake and before any subclass constructor
        /// body, so Properties is built from this instance from the start.
        /// </summary>
        public BaseUnit()
        {
            Properties = new UnitProperties(this);
        }

        public Transform Transform { get; private set; }
        public bool IsMarkedAsSelected { get; protected set; }
        public bool IsSelectable { get; set; }
        public Fractions Fraction { get; set; }

        /// <summary>
        /// The setter is public and the getter protected. Awake overwrites it with the behaviour
        /// found on this GameObject, so a value assigned before Awake does not survive.
        /// </summary>
        public IUnitBehaviour UnitBehaviour { protected get; set; }

        protected bool FSelected = false;
        
        FrameCache<Vector3> CachedPosition;
        IUnitRepository UnitRepository;

        protected virtual void Awake()
        {
            UnitRepository = CompositionRoot.GetUnitRepository();
            UnitBehaviour = gameObject.GetComponentAs<IUnitBehaviour>();
            Transform = transform;
            // The lambda reads Transform.position only when the cache asks for a value, not at
            // this point; GroundPosition reads through this cache.
            CachedPosition = new FrameCache<Vector3>(() => Transform.position);
        }
        
        protected virtual void OnEnable()
        {
            // The unit stays registered only while the component is enabled; OnDisable removes it
            // again.
            UnitRepository.Add(this);
        }

        protected virtual void OnDisable()
        {
            // Pending deferred damage on the health component is cleared before unregistering, so
            // a unit that is enabled again starts with none.
            DeferredDamage = 0;
            UnitRepository.Remove(this);
        }
        
        /// <summary>
        /// Drops the height, so a position of (3, 2.5, -4) gives (3, 0, -4).
        /// </summary>
        public virtual Vector3 GroundPosition
        {
            get
            {
                var x = CachedPosition.Value.x;
                var z = CachedPosition.Value.z;
                return new Vector3(x, 0, z);
            }
        }

        /// <summary>
        /// Immortal, Health and DeferredDamage keep no state here; each one reads or writes
        /// UnitBehaviour.Health.
        /// </summary>
        public bool Immortal
        {
            get { return UnitBehaviour.Health.Immortal; }
            set { UnitBehaviour.Health.Immortal = value; }
        }

        public float Health
        {
            get { return UnitBehaviour.Health.CurrentHealth; }
        }

        public float DeferredDamage
        {
            get { return UnitBehaviour.Health.DeferredDamage; }
            set { UnitBehaviour.Health.DeferredDamage = value; }
        }
        
        public abstract Units UnitType { get; }

        public abstract LocationArea WeaponArea { get; }

        public abstract LocationArea MovementArea { get; }

        public void Follow (IUnit target)
        {
            UnitBehaviour.Follow(target);
        }

        public virtual void Move (Vector3 position)
        {
            UnitBehaviour.Move(position);
        }

        public virtual void AggressiveMove (Vector3 position)
        {
            UnitBehaviour.AggressiveMove(position);
        }

        public virtual void Attack (IUnit unit)
        {
            UnitBehaviour.Attack(unit);
        }

        public virtual void TakeHit (float damage) 
        {
            UnitBehaviour.TakeHit(damage);
        }

        public virtual void TakeHit (HitInfo info) 
        {
            UnitBehaviour.TakeHit(info);
        }

        public virtual bool IsDead ()
        {
            return UnitBehaviour.IsDead();
        }

        public virtual void ToggleMode ()
        {
            UnitBehaviour.ToggleMode();
        }
        
        /// <summary>
        /// Every marker is shown the same way. Only Selected also sets IsMarkedAsSelected, which
        /// HideMarker(Selected) and HideMarkers clear.
        /// </summary>
        public void ShowMarker(EUnitMarkers marker)
        {
            switch (marker)
            {
                case EUnitMarkers.Aggression:
                    UnitBehaviour.Marker.Show(marker);
                    break;
                case EUnitMarkers.Selected:
                    IsMarkedAsSelected = true;
                    UnitBehaviour.Marker.Show(marker);
                    break;
                default:
                    UnitBehaviour.Marker.Show(marker);
                    break;
            }
        }

        public void HideMarker(EUnitMarkers marker)
        {
            switch (marker)
            {
                case EUnitMarkers.Aggression:
                    UnitBehaviour.Marker.Hide(marker);
                    break;
                case EUnitMarkers.Selected:
                    IsMarkedAsSelected = false;
                    UnitBehaviour.Marker.Hide(marker);
                    break;
                default:
                    UnitBehaviour.Marker.Hide(marker);
                    break;
            }
        }

        public void HideMarkers()
        {
            UnitBehaviour.Marker.HideMarkers();
            IsMarkedAsSelected = false;
        }
        
        /// <summary>
        /// Only the aim point's Position is returned; GetClosestAimPoint does the same.
        /// </summary>
        public virtual Vector3 GetDefaultAimPoint()
        {
            var point = UnitBehaviour.GetDefaultAimPoint();
            return point.Position;
        }

        public virtual Vector3 GetClosestAimPoint(Vector3 position)
        {
            var point = UnitBehaviour.GetClosestAimPoint(position);
            return point.Position;
        }

        public virtual void Die()
        {
            UnitBehaviour.Die();
        }

        public void AggressiveMove(IRoute route)
        {
            UnitBehaviour.AggressiveMove(route);
        }

        public void ShowHealthBar()
        {
            UnitBehaviour.Health.ShowHealthBar();
        }

        /// <summary>
        /// SetActive makes Unity call OnEnable or OnDisable, so Enable and Disable also add the
        /// unit to the repository or remove it.
        /// </summary>
        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public bool IsDying()
        {
            return UnitBehaviour.IsDying();
        }
    }
}
