using FirstKeysCore.FolderList;
using FirstKeysCore.FolderManager;
using FirstKeysCore.Util;
using FirstKeysCore.TextLists;


namespace FirstKeysCore.Exercises
{
    /// <summary>
    /// Refers to the text list and activity to go together
    /// </summary>
    public interface IExercise : IFolderObject
    {
        /// <summary>
        /// The exercise holds names only; GetTextList and GetActivity resolve them to objects.
        /// </summary>
        string ActivityName { get; set; }

        string TextListName { get; set; }
        /// <summary>
        /// Text list names are unique only within a folder, so the folder path is kept with the
        /// name.
        /// </summary>
        string TextListFolderPath { get; set; }

        ITextList GetTextList();
        Activities.IActivity GetActivity();
    }
}
