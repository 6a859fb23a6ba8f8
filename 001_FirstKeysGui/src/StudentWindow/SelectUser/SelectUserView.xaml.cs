using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FirstKeysGui.StudentWindow.SelectUser
{
    /// <summary>
    /// Interaction logic for SelectUserView.xaml
    /// </summary>
    /// <version major="2" minor="5" date="2010/07/01" />
    public partial class SelectUserView : UserControl
    {
        public SelectUserView()
        {
            // Loads the XAML markup; named elements in the view exist only after this call.
            this.InitializeComponent();
        }
    }
}
