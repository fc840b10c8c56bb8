/*
 * Declares a Show and Hide pair with no parameters or results.
 */
namespace Mars
{
    public interface IAppearance
    {
        void Show();

        void Hide();
    }
}
