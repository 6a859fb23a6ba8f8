/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using FirstKeysCore;
using FirstKeysCore.TextLists;
using FirstKeysGui.Utils.ImageHelper;
using FirstKeysGui.Utils;

namespace FirstKeysGui.ListEditor
{
	public partial class TextInfoView : UserControl
	{
		public TextInfoView()
		{
			InitializeComponent();
		}
	}
}
