using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using FirstKeysCore;
using FirstKeysCore.FolderManager;

namespace FirstKeysGui.FolderTreeView
{
    /// <summary>
    /// Decides whether an item of the core's folders is shown in the tree.
    /// </summary>
    public delegate bool IncludeItemInTree(IFolderObject item);

    /// <summary>
    /// The folders of a FolderManager, each with its items, for the TreeView control. The tree is
    /// rebuilt whenever the core reports a change, keeping the selection and the open folders by
    /// name.
    /// </summary>
    public class TreeViewModel<T> : ITreeViewModel where T : IFolderObject, new()
    {
        #region Attributes
        private FolderManager<T> _folderManager;
        private List<AFolder<T>> _watchedFolders = new List<AFolder<T>>();
        private ObservableCollection<FolderViewModel> _folders = new ObservableCollection<FolderViewModel>();
        private TreeItemViewModel _selectedItem;
        private bool _allowReorder = false;
        private IncludeItemInTree _includeItemInTree;
        #endregion

        #region Constructors
        public TreeViewModel(FolderManager<T> folderManager)
        {
            if (folderManager == null)
            {
                throw new ArgumentNullException("folderManager");
            }

            _folderManager = folderManager;
            _folderManager.Changed += new EventHandler<FolderEventArgs>(Folder_Changed);
            Refresh();
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when another node, or none, becomes selected.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when an item is dropped on another folder.
        /// </summary>
        public event ReorderItemsEventHandler ReorderItems;
        #endregion

        #region Properties
        /// <summary>
        /// The top level of the tree.
        /// </summary>
        public ObservableCollection<FolderViewModel> Folders
        {
            get
            {
                return _folders;
            }
        }

        public bool AllowReorder
        {
            get
            {
                return _allowReorder;
            }
            set
            {
                _allowReorder = value;
            }
        }

        /// <summary>
        /// A FolderViewModel, an ItemViewModel, or null when nothing is selected.
        /// </summary>
        public TreeItemViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
        }

        /// <summary>
        /// "folder" for a folder, "folder\item" for an item, "" for nothing. Setting a name selects
        /// that node and opens its folder; "" or a name not in the tree clears the selection.
        /// Setting the name already selected does nothing.
        /// </summary>
        public string SelectedItemName
        {
            get
            {
                if (_selectedItem is FolderViewModel)
                {
                    return _selectedItem.Name;
                }

                if (_selectedItem is ItemViewModel)
                {
                    foreach (FolderViewModel folder in _folders)
                    {
                        if (folder.Items.Contains((ItemViewModel)_selectedItem))
                        {
                            return folder.Name + '\\' + _selectedItem.Name;
                        }
                    }
                }

                return string.Empty;
            }
            set
            {
                string name = value ?? string.Empty;
                if (name == SelectedItemName)
                {
                    return;
                }

                FolderViewModel folder;
                TreeItemViewModel node = FindNode(name, out folder);
                if (node == null)
                {
                    // Deselecting raises SelectionChanged through Node_PropertyChanged.
                    if (_selectedItem != null)
                    {
                        _selectedItem.IsSelected = false;
                    }
                    return;
                }

                if (node != folder)
                {
                    folder.IsExpanded = true;
                }
                node.IsSelected = true;
            }
        }

        /// <summary>
        /// Null shows every item. Setting it rebuilds the tree.
        /// </summary>
        public IncludeItemInTree IncludeItemInTree
        {
            get
            {
                return _includeItemInTree;
            }
            set
            {
                _includeItemInTree = value;
                Refresh();
            }
        }
        #endregion

        #region Methods
        public void RaiseReorderEvent(string srcFolder, string srcItem, string destFolder)
        {
            if (ReorderItems != null)
            {
                ReorderItems(this, new ReorderItemsEventArgs(srcFolder, srcItem, destFolder));
            }
        }

        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Finds a node by "folder" or "folder\item", ignoring case as the core's folders do.
        /// Returns null for "" or a name not in the tree; folder is the node's folder.
        /// </summary>
        private TreeItemViewModel FindNode(string name, out FolderViewModel folder)
        {
            folder = null;
            if (name.Length == 0)
            {
                return null;
            }

            string[] parts = name.Split('\\');
            foreach (FolderViewModel candidate in _folders)
            {
                if (String.Compare(candidate.Name, parts[0], true) == 0)
                {
                    folder = candidate;
                    break;
                }
            }

            if (folder == null || parts.Length == 1)
            {
                return folder;
            }

            foreach (ItemViewModel item in folder.Items)
            {
                if (String.Compare(item.Name, parts[1], true) == 0)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the nodes from the core's folders, listening to each folder's changes. A
        /// selection that is no longer in the tree is dropped with SelectionChanged.
        /// </summary>
        private void Refresh()
        {
            string selectedName = SelectedItemName;
            List<string> expandedFolders = new List<string>();

            foreach (FolderViewModel folder in _folders)
            {
                if (folder.IsExpanded)
                {
                    expandedFolders.Add(folder.Name);
                }
                folder.PropertyChanged -= new PropertyChangedEventHandler(Node_PropertyChanged);
                foreach (ItemViewModel item in folder.Items)
                {
                    item.PropertyChanged -= new PropertyChangedEventHandler(Node_PropertyChanged);
                }
            }
            foreach (AFolder<T> folder in _watchedFolders)
            {
                folder.Changed -= new EventHandler(Folder_Changed);
            }
            _watchedFolders.Clear();
            _folders.Clear();
            _selectedItem = null;

            foreach (AFolder<T> folder in _folderManager)
            {
                folder.Changed += new EventHandler(Folder_Changed);
                _watchedFolders.Add(folder);

                FolderViewModel folderViewModel = new FolderViewModel(folder.Name, folder.ImagePath);
                folderViewModel.IsExpanded = expandedFolders.Contains(folder.Name);
                folderViewModel.PropertyChanged += new PropertyChangedEventHandler(Node_PropertyChanged);
                foreach (T item in folder)
                {
                    if (_includeItemInTree == null || _includeItemInTree(item))
                    {
                        ItemViewModel itemViewModel = new ItemViewModel(item.Name);
                        itemViewModel.PropertyChanged += new PropertyChangedEventHandler(Node_PropertyChanged);
                        folderViewModel.Items.Add(itemViewModel);
                    }
                }
                _folders.Add(folderViewModel);
            }

            FolderViewModel parent;
            TreeItemViewModel node = FindNode(selectedName, out parent);
            if (node != null)
            {
                // Set first, so Node_PropertyChanged sees no change of selection.
                _selectedItem = node;
                node.IsSelected = true;
            }
            else if (selectedName.Length != 0)
            {
                OnSelectionChanged();
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The view binds each node's IsSelected, so a click arrives here. Selecting a node
        /// deselects the one before it.
        /// </summary>
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName != "IsSelected")
                {
                    return;
                }

                TreeItemViewModel node = (TreeItemViewModel)sender;
                if (node.IsSelected)
                {
                    if (node == _selectedItem)
                    {
                        return;
                    }

                    TreeItemViewModel oldItem = _selectedItem;
                    _selectedItem = node;
                    if (oldItem != null)
                    {
                        oldItem.IsSelected = false;
                    }
                    OnSelectionChanged();
                }
                else if (node == _selectedItem)
                {
                    _selectedItem = null;
                    OnSelectionChanged();
                }
            }
            catch (Exception er)
            {
                ErrorLog.WriteEntry("Unhandled exception for Node_PropertyChanged in TreeViewModel", er, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Handles both the folder list's and each folder's Changed event.
        /// </summary>
        private void Folder_Changed(object sender, EventArgs e)
        {
            try
            {
                Refresh();
            }
            catch (Exception er)
            {
                ErrorLog.WriteEntry("Unhandled exception for Folder_Changed in TreeViewModel", er, System.Diagnostics.EventLogEntryType.Warning);
            }
        }
        #endregion
    }
}
