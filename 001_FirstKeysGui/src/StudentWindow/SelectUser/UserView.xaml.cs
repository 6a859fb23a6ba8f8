using System.Windows.Controls;

namespace FirstKeysGui.StudentWindow.SelectUser
{
    /// <summary>
    /// Interaction logic for UserView.xaml
    /// </summary>
    public partial class UserView : UserControl
    {
        public UserView()
        {
            this.InitializeComponent();
        }
    }
}
