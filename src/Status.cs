/*
 * Gives two states, Enabled 0 and Disabled 1, so a default Status is Enabled.
 */
namespace Mars
{
	public enum Status
	{
		Enabled,
		Disabled
	}
}
