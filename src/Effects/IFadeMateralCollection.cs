/*
 * Same shape as IBurnMaterialCollection: it collects material controllers through one Add.
 */
namespace Mars.Effects
{
    public interface IFadeMateralCollection
    {
        void Add(IMaterialController controller);
    }
}
