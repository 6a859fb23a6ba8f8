/*
 * Wraps one symbol search result for display. The result's text is read through at any time, while
 * its picture is built only once, when LoadImage is called, and PropertyChanged then tells
 * bindings that Image is ready.
 */
namespace FirstKeysGui.ListEditor.SymbolBrowser
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using SymbolFinder;
	using FirstKeysGui.Utils.ImageHelper;

	public class SymbolResultViewModel : ISymbolResultViewModel, INotifyPropertyChanged
	{
		private ISearchResult _searchResult;
		private DualImage _image;
		private bool _imageLoaded;

		/// <summary>
		/// A result is required; passing null throws at once instead of failing later in Text or
		/// LoadImage.
		/// </summary>
		public SymbolResultViewModel(ISearchResult searchResult)
		{
			if (searchResult == null)
				throw new ArgumentNullException("searchResult");

			_searchResult = searchResult;
		}
    ~SymbolResultViewModel() {}
		
		public string Text
		{
			get { return _searchResult.Text; }
		}

		public DualImage Image
		{
			get { return _image; }
		}

		public bool IsImageLoaded
		{
			get { return _imageLoaded; }
		}

		public void LoadImage()
		{
			// The flag is set before the image is built, so a second call throws even if the first
			// one failed partway.
			if (_imageLoaded)
				throw new InvalidOperationException("Cannot load image: image already loaded.");

			_imageLoaded = true;

			Image image = null;
			if (_searchResult.Image != null)
				image = _searchResult.Image;

			// When the result has no image, a 1×1 bitmap is used instead, so Image is never null
			// after loading.
			if (image == null)
				image = new Bitmap(1, 1);

			_image = new DualImage(image);
			OnPropertyChanged("Image");
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
