/*
 * Carries one drag-and-drop move from TreeViewModel.RaiseReorderEvent to the handlers of its
 * ReorderItems event. The three names are set once in the constructor and only read after that, so
 * moving the item in the core's folders is left to the handler.
 */
using System;

namespace FirstKeysGui.FolderTreeView
{
    /// <summary>
    /// The type of TreeViewModel.ReorderItems, whose sender is the TreeViewModel that raised it.
    /// </summary>
    public delegate void ReorderItemsEventHandler(object sender, ReorderItemsEventArgs e);

    /// <summary>
    /// An item dragged from one folder to another, by names.
    /// </summary>
    public class ReorderItemsEventArgs : EventArgs
    {
        #region Attributes
        private string _sourceFolder;
        private string _sourceItem;
        private string _destinationFolder;
        #endregion

        #region Constructors
        /// <summary>
        /// Names are kept exactly as given, with no check for null or empty.
        /// </summary>
        public ReorderItemsEventArgs(string sourceFolder, string sourceItem, string destinationFolder)
        {
            _sourceFolder = sourceFolder;
            _sourceItem = sourceItem;
            _destinationFolder = destinationFolder;
        }
        #endregion

        #region Properties
        public string SourceFolder
        {
            get
            {
                return _sourceFolder;
            }
        }

        public string SourceItem
        {
            get
            {
                return _sourceItem;
            }
        }

        public string DestinationFolder
        {
            get
            {
                return _destinationFolder;
            }
        }
        #endregion
    }
}
