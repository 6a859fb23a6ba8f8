/*
 * Code-behind for the activity detail view; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.TeacherWindow.EditActivities
{
  public partial class ActivityDetailView : UserControl
  {
    public ActivityDetailView()
    {
      InitializeComponent();
    }
  }
}
