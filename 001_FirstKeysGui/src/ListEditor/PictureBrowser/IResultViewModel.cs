using FirstKeysGui.Utils.ImageHelper;

namespace FirstKeysGui.ListEditor.PictureBrowser
{
	/// <summary>
	/// One entry of the picture browser: a folder to open or a picture to pick.
	/// </summary>
	public interface IResultViewModel
	{
		/// <summary>
		/// The name shown under the entry.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// What the view shows: an image path or a BitmapSource.
		/// </summary>
		object WpfImage { get; }

		/// <summary>
		/// The picture handed on when the entry is picked.
		/// </summary>
		DualImage DualImage { get; }
	}
}
