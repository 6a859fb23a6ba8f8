using System.Windows.Controls;

namespace FirstKeysGui.TeacherWindow.EditStudents {
    /// <summary>
    /// Interaction logic for StudentItemView.xaml
    /// </summary>
    public partial class StudentItemView : UserControl {
        /// <summary>
        /// The code-behind only loads the XAML layout; no logic lives here.
        /// </summary>
        public StudentItemView() {
            InitializeComponent();
        }
    }
}
