namespace FirstKeysCore.Activities
{
    /// <summary>
    /// Contains whether a keyboard is shown to the user
    /// </summary>
    public enum ShowKeys { Typing, Gaps};
}
