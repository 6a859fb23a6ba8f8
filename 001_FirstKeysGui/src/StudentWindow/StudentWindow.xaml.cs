using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.StudentWindow
{
    /// <summary>
    /// Interaction logic for StudentWindow.xaml
    /// </summary>
    public partial class StudentWindow : Window
    {
        public StudentWindow()
        {
            // Loads the XAML markup; named elements exist only after this call.
            this.InitializeComponent();
        }
    }
}
