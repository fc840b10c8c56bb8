/*
 * Indicator bar kinds: four healthbar variants, then creation and capture bars, valued 0 to 5.
 */
namespace Mars.UI
{
    public enum Indicators
    {
        HealthbarDefault,
        HealthbarSmall,
        HealthbarMedium,
        HealthbarBig,
        CreationBarDefault,
        CaptureBarDefault
    }
}
