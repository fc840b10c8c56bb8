/*
 * Nine intro slides. Slide1 has value 0, so each value is one less than its suffix; for example,
 * Slide9 is 8.
 */
namespace Mars.Intro
{
    public enum Slides
    {
        Slide1,
        Slide2,
        Slide3,
        Slide4,
        Slide5,
        Slide6,
        Slide7,
        Slide8,
        Slide9
    }
}
