/*
 * Manages a unit's six marker graphics. Awake builds each one as a child prefab, Update keeps them
 * level, and the IMarker calls switch them on and off. Four marks stay up until they are hidden.
 * The Target and PrimaryTarget marks share one timer, which hides both LifeTime seconds after
 * ShowTempMark arms it. Awake reads Fraction from an IUnit on the same object to choose the
 * selection prefab.
 */
namespace Mars
{
    using Evtebex.Utils;
    using UnityEngine;

    public class Marker : MonoBehaviour, IMarker
    {
        public bool IsFaceToCamera;

        /// <summary>
        /// Seconds a temporary target mark stays visible before the shared timer hides it.
        /// </summary>
        private const float LifeTime = 2;

        /// <summary>
        /// Passed to each mark's CursorMovement in CreateMark, so only the value held when Awake
        /// runs takes effect.
        /// </summary>
        public float InitialScale = 1.0f;

        private UpdateTimer HideTimer;

        /// <summary>
        /// Holding the method group in a field lets every ShowTempMark call pass the same delegate
        /// instead of converting HideAllTempMarks again.
        /// </summary>
        private System.Action HideAllTempMarksCallback;

        private IResourceManager ResourceManager;

        private Transform TargetBeaconMark;
        private Transform DestinationBeaconMark;
        private Transform TargetMark;
        private Transform PrimaryTargetMark;
        private Transform SelectedMark;
        private Transform SelectingLightMark;

        /// <summary>
        /// The resource manager must be set before CreateMark runs, and all marks must exist before
        /// HideMarkers and Update touch them.
        /// </summary>
        private void Awake()
        {
            this.ResourceManager = CompositionRoot.GetResourceManager();
            this.HideAllTempMarksCallback = this.HideAllTempMarks;

            this.HideTimer = new UpdateTimer(this.gameObject);

            var unit = this.gameObject.GetComponentAs<IUnit>();

            this.TargetBeaconMark = this.CreateMark(Markers.AttackMarker);
            this.DestinationBeaconMark = this.CreateMark(Markers.DestinationMarker);
            this.TargetMark = this.CreateMark(Markers.MarkerTarget);
            this.PrimaryTargetMark = this.CreateMark(Markers.FocusedTarget);
            this.SelectingLightMark = this.CreateMark(Markers.Dashed);

            // Enemy units get the alien selection prefab, and every other fraction gets the human
            // one.
            if (unit.Fraction == Fractions.Enemy)
            {
                this.SelectedMark = this.CreateMark(Markers.AlienSelection);
            }
            else
            {
                this.SelectedMark = this.CreateMark(Markers.HumanSelection);
            }

            // HideMarkers does not touch the timer, so it is parked separately here.
            this.HideMarkers();
            this.HideTimer.SetNOOP();

            UnitComponents.Set(this);
        }

        /// <summary>
        /// Clears each mark's world rotation every frame, so the marks do not turn when the parent
        /// unit rotates.
        /// </summary>
        private void Update()
        {
            this.TargetBeaconMark.rotation = Quaternion.identity;
            this.DestinationBeaconMark.rotation = Quaternion.identity;
            this.TargetMark.rotation = Quaternion.identity;
            this.PrimaryTargetMark.rotation = Quaternion.identity;
            this.SelectedMark.rotation = Quaternion.identity;
            this.SelectingLightMark.rotation = Quaternion.identity;
        }

        #region IMarker implementation

        /// <summary>
        /// Switches off all six marks but leaves the hide timer as it is. If the timer fires later,
        /// it only hides the two temporary marks again.
        /// </summary>
        public void HideMarkers()
        {
            this.TargetBeaconMark.gameObject.SetActive(false);
            this.DestinationBeaconMark.gameObject.SetActive(false);
            this.TargetMark.gameObject.SetActive(false);
            this.PrimaryTargetMark.gameObject.SetActive(false);
            this.SelectedMark.gameObject.SetActive(false);
            this.SelectingLightMark.gameObject.SetActive(false);
        }

        /// <summary>
        /// The four persistent marks are simply activated, while Target and PrimaryTarget also arm
        /// the hide timer. Any value outside the six handled cases throws.
        /// </summary>
        public void Show(EUnitMarkers marker)
        {
            switch (marker)
            {
                case EUnitMarkers.TargetBeacon:
                    this.ShowMark(this.TargetBeaconMark);
                    break;
                case EUnitMarkers.DestinationBeacon:
                    this.ShowMark(this.DestinationBeaconMark);
                    break;
                case EUnitMarkers.Selected:
                    this.ShowMark(this.SelectedMark);
                    break;
                case EUnitMarkers.Selecting:
                    this.ShowMark(this.SelectingLightMark);
                    break;
                case EUnitMarkers.Target:
                    this.ShowTempMark(this.TargetMark);
                    break;
                case EUnitMarkers.PrimaryTarget:
                    this.ShowTempMark(this.PrimaryTargetMark);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown unit marker");
            }
        }

        /// <summary>
        /// Temporary marks are hidden with HideMark here, so an armed timer still fires
        /// HideAllTempMarks later.
        /// </summary>
        public void Hide(EUnitMarkers marker)
        {
            switch (marker)
            {
                case EUnitMarkers.TargetBeacon:
                    this.HideMark(this.TargetBeaconMark);
                    break;
                case EUnitMarkers.DestinationBeacon:
                    this.HideMark(this.DestinationBeaconMark);
                    break;
                case EUnitMarkers.Selected:
                    this.HideMark(this.SelectedMark);
                    break;
                case EUnitMarkers.Selecting:
                    this.HideMark(this.SelectingLightMark);
                    break;
                case EUnitMarkers.Target:
                    this.HideMark(this.TargetMark);
                    break;
                case EUnitMarkers.PrimaryTarget:
                    this.HideMark(this.PrimaryTargetMark);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("Unknown unit marker");
            }
        }

        #endregion

        /// <summary>
        /// Instantiates the prefab as a child placed 0.1 units above the unit's origin, with its
        /// world rotation cleared. Prefabs without a CursorMovement skip the scale step.
        /// </summary>
        private Transform CreateMark(Markers mark)
        {
            var go = this.ResourceManager.CreatePrefabInstance(mark);
            go.transform.parent = this.transform;
            go.transform.localPosition = new Vector3(0, 0.1f, 0);
            go.transform.rotation = Quaternion.identity;

            var cm = go.GetComponent<CursorMovement>();
            if (cm != null)
            {
                cm.SetInitialScale(this.InitialScale);
            }

            return go.transform;
        }

        private void ShowMark(Transform mark)
        {
            mark.gameObject.SetActive(true);
        }

        private void HideMark(Transform mark)
        {
            mark.gameObject.SetActive(false);
        }

        /// <summary>
        /// Arms the shared timer for LifeTime seconds. When it fires, both temporary marks are
        /// hidden, not just this one.
        /// </summary>
        private void ShowTempMark(Transform mark)
        {
            mark.gameObject.SetActive(true);

            this.HideTimer.SetOnce(LifeTime, this.HideAllTempMarksCallback);
        }

        private void HideTempMark(Transform mark)
        {
            mark.gameObject.SetActive(false);

            this.HideTimer.SetNOOP();
        }

        private void HideAllTempMarks()
        {
            this.TargetMark.gameObject.SetActive(false);
            this.PrimaryTargetMark.gameObject.SetActive(false);

            this.HideTimer.SetNOOP();
        }
    }

    /// <summary>
    /// Resolves a Markers value to its name through the enum cache from CompositionRoot.
    /// </summary>
    public static class MarkersExtension
    {
        public static string GetName(this Markers marker)
        {
            var enums = CompositionRoot.GetEnumCache();
            var name = enums.GetName(marker);
            return name;
        }
    }
}
