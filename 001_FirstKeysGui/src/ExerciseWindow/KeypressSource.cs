namespace FirstKeysGui.ExerciseWindow
{
    /// <summary>
    /// Where a key press came from. The name is handed to the core as a string, and the core tests
    /// for "Click", so the names must stay as they are.
    /// </summary>
    public enum KeypressSource
    {
        Keyboard,
        Click
    }
}
