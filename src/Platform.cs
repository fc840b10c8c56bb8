/*
 * Names three platforms: PC 0, Android 1, iOS 2.
 */
namespace Mars
{
    public enum Platform
	{
        PC,
        Android,
        iOS
    }
}
