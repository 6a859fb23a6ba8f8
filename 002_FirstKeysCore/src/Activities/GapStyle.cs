using FirstKeysCore.GapFinder;
using FirstKeysCore.TextLists;


namespace FirstKeysCore.Activities
{
    /// <summary>
    /// Contains how gaps are shown to the user
    /// </summary>
    public enum GapStyle { Ghosted, Dash, Underscore };
}
