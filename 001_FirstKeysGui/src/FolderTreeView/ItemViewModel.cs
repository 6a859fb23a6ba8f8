/*
 * View model for a leaf node in the tree, whose image can be assigned after construction. Unlike
 * the base class, whose Image setter throws, this setter stores the value and raises a change
 * notification.
 */
namespace FirstKeysGui.FolderTreeView
{
    public class ItemViewModel : TreeItemViewModel
    {
        #region Attributes
        private object _image;
        #endregion

        #region Constructors
        public ItemViewModel(string itemName)
        {
            Name = itemName;
        }
        #endregion

        #region Properties
        public override object Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Compares references, so assigning the same object again raises no notification.
                if (_image != value)
                {
                    _image = value;
                    OnPropertyChanged("Image");
                }
            }
        }
        #endregion
}
}
