using System;
using System.Collections.Generic;
using System.Linq;
using FirstKeysCore.FolderList;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using FirstKeysCore.Util;

namespace FirstKeysCore.Avatars
{
    /// <summary>
    /// A list of all the valid userAvatar keys.
    /// Methods to check if a key exists and to get the fullpath to the specified file.
    /// </summary>
    class AvatarList : IAvatarList
    {
        // The lower case filenames of the avatars.
        // The only thing that can be relied upon is that 
        // the name is a valid filename in the userAvatars folder
        private List<string> _keys;

        // The path to the avatars included in the package.
        // Do not edit this folder.
        private string _avatarPath;

        // The path to the avatars that the user has added.
        // If we need to save user settings, this is where we should do it.
        private string _userAvatarPath;

        public AvatarList(IFolderList folderList)
        {
            _keys = new List<string>();
            _avatarPath = folderList[FirstKeysFolderIds.AvatarsFolder];
            _userAvatarPath = folderList[FirstKeysFolderIds.UserAvatarsFolder];

            AddAvatarsFromFolder(_avatarPath);
            AddAvatarsFromFolder(_userAvatarPath);
        }

        private void AddAvatarsFromFolder(string folderPath)
        {
            ErrorLog.WriteEntry("Adding avatars from '" + folderPath + "'.", EventLogEntryType.Information);
            if (Directory.Exists(folderPath))
            { 
                // The folder exists
                var avatarFiles = Directory.GetFiles(folderPath);
                foreach (var item in avatarFiles)
                {
                    // Test the file can be loaded as an image.
                    // Then add to the filename (lower case) to the _keys list.
                    Image i = null;
                    try
                    {
                        i = Image.FromFile(item);
                    }
                    catch { }
                    if (i != null)
                    {
                        i.Dispose();
                        FileInfo fileInfo = new FileInfo(item);
                        string key = fileInfo.Name.ToLower();
                        if (!_keys.Contains(key))
                        {
                            _keys.Add(key);
                        }
                    }
                }
            }
            ErrorLog.WriteEntry("Number of avatars: " + _keys.Count(), EventLogEntryType.Information);
        }

        /// <summary>
        /// Does this avatar key exist in the avatars or user avatars folders?
        /// </summary>
        /// <param name="key">The lower case filename, with the extensions, of the item to check.</param>
        public bool Contains(string key)
        {
            return _keys.Contains(key);
        }

        /// <summary>
        /// Returns the fullpath to the specified item.
        /// Will check the avatars folder then the userAvatars folder.
        /// If the key does not exist then the string.Empty is returned.
        /// </summary>
        /// <param name="key">The key to look up the fullpath for.</param>
        public string GetFullPath(string key)
        {
            if (!_keys.Contains(key))
                return string.Empty;

            string item = Path.Combine(_avatarPath, key);
            if (File.Exists(item))
                return item;

            item = Path.Combine(_userAvatarPath, key);
            if (File.Exists(item))
                return item;

            return string.Empty;
        }

        #region IEnumerable<string> Members

        public IEnumerator<string> GetEnumerator()
        {
            return _keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _keys.GetEnumerator();
        }

        #endregion
    }
}
