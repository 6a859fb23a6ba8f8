/*
 * View model for a folder node in the tree: it holds the folder's child items and an optional icon
 * path. The constructor attaches an ascending sort by Name to the default collection view of
 * Items. Bound views therefore show the children sorted, while the underlying collection keeps
 * insertion order.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Data;

namespace FirstKeysGui.FolderTreeView
{
    public class FolderViewModel : TreeItemViewModel
    {
        #region Attributes
        /// <summary>
        /// The collection instance never changes, so bindings to Items stay valid; callers add and
        /// remove items rather than replacing it.
        /// </summary>
        private ObservableCollection<ItemViewModel> _items = new ObservableCollection<ItemViewModel>();
        private string _imagePath;
        #endregion

        #region Constructors
        public FolderViewModel(string name, string imagePath)
        {
            Name = name;
            _imagePath = imagePath;

            //sort items ascending by default
            CollectionViewSource.GetDefaultView(Items).SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }
        #endregion


        #region Properties
        public ObservableCollection<ItemViewModel> Items
        {
            get
            {
                return _items;
            }
        }

        public override object Image
        {
            get
            {
                // File.Exists returns false for a null or missing path, so a null _imagePath also
                // falls back to the bundled icon.
                if (File.Exists(_imagePath))
                {
                    return _imagePath;
                }

                // A relative path, resolved by whatever binds to Image.
                return @"..\Images\folder.png";
            }
        }
        #endregion
}
}
