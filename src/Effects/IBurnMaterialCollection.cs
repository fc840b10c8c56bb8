/*
 * Collects material controllers through Add; nothing else is exposed.
 */
namespace Mars.Effects
{
    public interface IBurnMaterialCollection
    {
        void Add(IMaterialController controller);
    }
}
