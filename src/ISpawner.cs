/// <summary>
/// Contract with one method, StartSequence, which takes no arguments and returns nothing.
/// </summary>
public interface ISpawner
{
    void StartSequence();
}
