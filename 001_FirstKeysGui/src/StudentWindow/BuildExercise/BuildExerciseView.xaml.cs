/*
 * Code-behind for the build-exercise view; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace FirstKeysGui.StudentWindow.BuildExercise
{
    /// <summary>
    /// Interaction logic for BuildExerciseView.xaml
    /// </summary>
    public partial class BuildExerciseView : UserControl
    {
        public BuildExerciseView()
        {
            this.InitializeComponent();
        }
    }
}
