namespace Mars.UserInput.Standalone
{
    /// <summary>
    /// The state while input is disabled: every event is dropped, the camera included. Only
    /// UserInputDispatcher.Enable leaves it.
    /// </summary>
    public class Ignoring : InputState
    {
        public Ignoring(UserInputDispatcher dispatcher) : base(dispatcher) {}
    }
}
