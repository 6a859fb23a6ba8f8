using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FirstKeysGui.StudentWindow
{
    /// <summary>
    /// Interaction logic for StudentWindowView.xaml
    /// </summary>
    /// <version major="1" minor="0" date="2010/07/01" />
    public partial class StudentWindowView : UserControl
    {
        public StudentWindowView()
        {
            // Loads the XAML markup; named elements in the view exist only after this call.
            this.InitializeComponent();
        }
    }
}
