/*
 * UpdateTimer's modes: idle, run once after a delay, or repeat every interval.
 */
namespace Evtebex.Utils
{
    public enum TimerType
    {
        NOOP,
        Once,
        Regular
    }
}
