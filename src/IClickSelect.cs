namespace Mars
{
    /// <summary>
    /// Marks an object that a left click opens rather than selects, such as a context menu
    /// building. The input finds it through the clicked InputCollider's Clickable.
    /// </summary>
    public interface IClickSelect
    {
    }
}
