namespace Mars
{
    /// <summary>
    /// Appearance of a unit that has nothing to show or hide.
    /// </summary>
    public class AppearanceMockup : IAppearance
    {
        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
