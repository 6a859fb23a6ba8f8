/*
 * Code-behind for the exercise view; it loads its markup, and its Loaded handler has an empty
 * body.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.TeacherWindow.EditExercises
{
  public partial class ExerciseView : UserControl
  {
    public ExerciseView()
    {
      InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {

    }
  }
}
