/*
 * Code-behind for the exercise selection view; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace FirstKeysGui.StudentWindow.SelectExercise
{
    /// <summary>
    /// Interaction logic for SelectExerciseView.xaml
    /// </summary>
    public partial class SelectExerciseView : UserControl
    {
        public SelectExerciseView()
        {
            this.InitializeComponent();
        }
    }
}
