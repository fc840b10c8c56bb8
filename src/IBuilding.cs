namespace Mars
{
	/// <summary>
	/// A building that engineers put up; IEngineers.AddBuilding takes it.
	/// </summary>
	public interface IBuilding
	{
	}
}
