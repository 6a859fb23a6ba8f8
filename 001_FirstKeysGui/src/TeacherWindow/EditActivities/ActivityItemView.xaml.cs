/*
 * Code-behind for the activity item view; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.TeacherWindow.EditActivities
{
  public partial class ActivityItemView : UserControl
  {
    public ActivityItemView()
    {
      InitializeComponent();
    }
  }
}
