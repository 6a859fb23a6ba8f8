/*
 * Names the program's known folders by id and declares an indexer that maps each id to a path
 * string, so a caller can look up a folder by its role.
 */
namespace FirstKeysCore.FolderList
{
    public enum FirstKeysFolderIds
    {
        ActivitiesFolder,
        ExercisesRootFolder,
        UsersFolder,
        TextListsRootFolder,
        HelpFolder,
        ErrorFolder,
        ApplicationLocaleFolder,
        ExerciseLocaleFolder,
        AvatarsFolder,
        UserAvatarsFolder,
        SharedPictures,
        AlveniaPictures,
        UserPictures,
        CertificateSounds,

    }

    /// <summary>
    /// Finds absolute location of folders based on their id
    /// </summary>
    public interface IFolderList
    {
        string this[FirstKeysFolderIds folderId] { get; }

    }
}
