using System.Windows.Controls;

namespace FirstKeysGui.TeacherWindow.EditStudents {
    /// <summary>
    /// Interaction logic for StudentView.xaml
    /// </summary>
    public partial class StudentView : UserControl {
        /// <summary>
        /// The code-behind only loads the XAML layout; no logic lives here.
        /// </summary>
        public StudentView() {
            InitializeComponent();
        }
    }
}
