using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FirstKeysGui.TeacherWindow.EditActivities
{
    /// <summary>
    /// Interaction logic for EditActivitiesView.xaml
    /// </summary>
    /// <version major="2" minor="3" date="2010/07/01" />
    public partial class EditActivitiesView : UserControl
    {
        public EditActivitiesView()
        {
            // Loads the XAML markup; named elements in the view exist only after this call.
            this.InitializeComponent();
        }
    }
}
