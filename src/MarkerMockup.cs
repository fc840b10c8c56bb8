/*
 * An IMarker whose three methods do nothing, usable wherever an IMarker is required but no marks
 * should appear.
 */
namespace Mars
{
    public class MarkerMockup : IMarker
    {
        #region IMarker implementation

        public void HideMarkers()
        {
        }

        public void Show(EUnitMarkers marker)
        {
        }

        public void Hide(EUnitMarkers marker)
        {
        }

        #endregion
    }
}
