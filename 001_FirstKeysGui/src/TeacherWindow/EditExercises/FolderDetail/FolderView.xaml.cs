/*
 * Code-behind for the folder detail view; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.TeacherWindow.EditExercises.FolderDetail
{
  public partial class FolderView : UserControl
  {
    public FolderView()
    {
      InitializeComponent();
    }
  }
}
