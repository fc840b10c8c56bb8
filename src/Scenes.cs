/*
 * Names three scenes: MainMenu 0, Campaign 1, Intro 2.
 */
namespace Mars
{
    public enum Scenes
    {
        MainMenu,
        Campaign,
        Intro
    }
}
