/*
 * Code-behind for the text-list editing control. It only loads the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using FirstKeysCore;
using FirstKeysCore.FolderList;
using FirstKeysGui.Utils;
using FirstKeysGui.Utils.SynchronizationContextCollection;

namespace FirstKeysGui.TeacherWindow.EditTextLists
{
  public partial class EditTextListsView : UserControl
  {
    public EditTextListsView()
    {
      InitializeComponent();
    }
  }
}
