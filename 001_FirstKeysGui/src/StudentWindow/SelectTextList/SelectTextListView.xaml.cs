using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.StudentWindow.SelectTextList
{
  /// <summary>
  /// Interaction logic for SelectTextListView.xaml
  /// </summary>
  public partial class SelectTextListView : UserControl
  {
    /// <summary>
    /// Only loads the markup. There is no other logic here.
    /// </summary>
    public SelectTextListView()
    {
      InitializeComponent();
    }
  }
}
