namespace FirstKeysGui.FolderTreeView
{
    /// <summary>
    /// What the TreeView control asks of its DataContext, whatever the tree's item type.
    /// </summary>
    public interface ITreeViewModel
    {
        /// <summary>
        /// Whether items may be dragged to another folder.
        /// </summary>
        bool AllowReorder { get; }

        /// <summary>
        /// Reports that an item was dropped on another folder. Only names are passed; the tree
        /// itself is not changed.
        /// </summary>
        void RaiseReorderEvent(string srcFolder, string srcItem, string destFolder);
    }
}
