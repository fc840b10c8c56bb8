/*
 * Maps missions and scenes to scene name strings and supplies the view factory.
 */
using Mars.UI;

namespace Mars
{
    public interface IPlatform
    {
        string GetSceneName(Missions mission);

        string GetSceneName(Scenes scene);

        IViewFactory GetViewFactory();
    }
}
