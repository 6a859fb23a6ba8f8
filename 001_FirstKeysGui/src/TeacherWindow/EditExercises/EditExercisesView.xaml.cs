/*
 * Code-behind for the exercise-editing user control; its constructor only loads the XAML layout
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using FirstKeysCore.Activities;

namespace FirstKeysGui.TeacherWindow.EditExercises
{
    /* Interaction logic for EditExercisesView.xaml */
    public partial class EditExercisesView : UserControl
    {
        public EditExercisesView()
        {
            InitializeComponent();
        }
    }
}
