/*
 * Declares reading and writing an integer price per unit type.
 */
namespace Mars
{
    public interface IPriceProvider
    {
        int GetPrice(Units unitType);

        void SetPrice(Units unitType, int price);
    }
}
