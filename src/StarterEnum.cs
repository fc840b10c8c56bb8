/*
 * Names five members, UIRoot as 0 through CanvasWorld as 4.
 */
namespace Mars
{
	public enum StarterEnum
	{
		UIRoot,
		GameCamera,
		ShadowsCustom,
		MetaCamera,
		CanvasWorld
	}
}
