/*
 * Code-behind for the current exercise control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.StudentWindow.CurrentExercise
{
    /// <summary>
    /// Interaction logic for CurrentExerciseView.xaml
    /// </summary>
    public partial class CurrentExerciseView : UserControl
    {
        public CurrentExerciseView()
        {
            InitializeComponent();
        }
    }
}
