using System.ComponentModel;
using FirstKeysGui.Utils.ImageHelper;

namespace FirstKeysGui.ListEditor.SymbolBrowser
{
	/// <summary>
	/// One entry of the symbol search results. The search worker calls LoadImage on entries that
	/// have not loaded their image yet.
	/// </summary>
	public interface ISymbolResultViewModel : INotifyPropertyChanged
	{
		string Text { get; }

		DualImage Image { get; }

		bool IsImageLoaded { get; }

		void LoadImage();
	}
}
