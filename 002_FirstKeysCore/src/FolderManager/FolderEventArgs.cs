using System;

namespace FirstKeysCore.FolderManager
{
    /// <summary>
    /// System.EventArgs to be passed when FolderManager requests a change of folders
    /// </summary>
    public class FolderEventArgs : EventArgs
    {
        #region PROPERTIES

        /// <summary>
        /// The name of the folder to switch to.
        /// </summary>
        public string FolderName { get; private set; }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Required constructor.
        /// </summary>
        /// <param name="folderName">
        /// The name of the new folder to switch to.
        /// </param>
        public FolderEventArgs(string folderName)
        {
            // The name is stored as given; null or an empty string is passed through unchanged for
            // the handler to deal with.
            FolderName = folderName;
        }

        #endregion
    }
}
