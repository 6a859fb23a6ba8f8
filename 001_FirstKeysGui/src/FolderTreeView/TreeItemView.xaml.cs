/*
 * Code-behind for the tree item user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FirstKeysGui.FolderTreeView
{
    public partial class TreeItemView : UserControl
    {
        public TreeItemView()
        {
            InitializeComponent();
        }
    }
}
