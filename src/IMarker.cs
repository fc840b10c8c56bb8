/*
 * Declares showing or hiding one EUnitMarkers marker, or hiding every marker at once.
 */
namespace Mars
{
    public interface IMarker
    {
        void HideMarkers();

        void Show(EUnitMarkers marker);

        void Hide(EUnitMarkers marker);
    }
}
