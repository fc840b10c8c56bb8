/*
 * Extends IPriceProvider with a settable flag for unlocking all missions.
 */
namespace Mars
{
    public interface IConfiguration : IPriceProvider
    {
        bool AllMissionsUnlocked { get; set; }
    }
}
