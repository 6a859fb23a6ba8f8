using System.Windows;

namespace FirstKeysGui.TeacherWindow
{
    /// <summary>
    /// Interaction logic for TeacherWindow.xaml
    /// </summary>
    public partial class TeacherWindow : Window
    {
        public TeacherWindow()
        {
            // Loads the XAML markup; the tabs take their view models from TeacherWindowViewModel.
            InitializeComponent();
        }
    }
}
