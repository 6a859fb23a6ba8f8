namespace FirstKeysCore.Activities
{
    /// <summary>
    /// Contains options on what textual help should be spoken
    /// </summary>
    public enum SoundEffects
    {
        /// <summary>
        /// Stored by name in settings, so renaming a member breaks saved files.
        /// </summary>
        None,
        Letters, 
        Phonics, 
        Sounds
    }
}
