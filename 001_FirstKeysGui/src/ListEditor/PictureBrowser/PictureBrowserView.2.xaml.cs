using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.ListEditor.PictureBrowser
{
	/// <summary>
	/// Interaction logic for PictureBrowserView.xaml
	/// </summary>
	public partial class PictureBrowserView : UserControl
	{
		/// <summary>
		/// Stays null in the designer, so nothing in this control should assume a view model exists
		/// at design time.
		/// </summary>
		private readonly PictureBrowserViewModel ViewModel;
		
		public PictureBrowserView()
		{
			// In design mode InitializeComponent is skipped as well, so the designer never builds
			// the view model or starts its browse worker.
			if (DesignerProperties.GetIsInDesignMode(this) == true)
			{
				// For designer:
				ViewModel = null;
				return;
			}

			ViewModel = new PictureBrowserViewModel();

			InitializeComponent();

			this.DataContext = ViewModel;
		}
	}
}
