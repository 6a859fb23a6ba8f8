using System.Collections.Generic;

namespace FirstKeysCore.Avatars
{
    /// <summary>
    /// Contains the path and filenames of the avatars for this user
    /// </summary>
    public interface IAvatarList : IEnumerable<string>
    {
        /// <summary>
        /// Keys are avatar names; GetFullPath turns one into a file path.
        /// </summary>
        bool Contains(string key);
        string GetFullPath(string key);
    }
}
