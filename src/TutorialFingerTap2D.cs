namespace Mars
{
	/// <summary>
	/// The finger tap hint drawn on a UI panel; the caller places it before Show().
	/// </summary>
	public class TutorialFingerTap2D : TutorialFingerTap
	{
	}
}
