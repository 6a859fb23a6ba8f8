using System.Windows.Controls;

namespace FirstKeysGui.ListEditor.SymbolBrowser
{
	/// <summary>
	/// Interaction logic for SymbolResultView.xaml
	/// </summary>
	public partial class SymbolResultView : UserControl
	{
		/// <summary>
		/// The code-behind holds no logic; only the markup is loaded here.
		/// </summary>
		public SymbolResultView()
		{
			InitializeComponent();
		}
	}
}
