/*
 * Android analytics with no members of its own; everything comes from BaseAnalytics.
 */
namespace Mars
{
	public class AndroidAnalytics : BaseAnalytics, IAnalytics
	{
	}
}
