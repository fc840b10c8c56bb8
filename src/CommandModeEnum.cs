/// <summary>
/// Two command modes, Main and Exotic, with the default values zero and one.
/// </summary>
public enum CommandModeEnum
{
    Main,
    Exotic
}
