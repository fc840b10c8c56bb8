/*
 * Gives two unit modes, Mobile 0 and Stationary 1; IAnimator.SwitchMode takes one.
 */
namespace Mars
{
    public enum UnitModes
    {
        Mobile,
        Stationary
    }
}
