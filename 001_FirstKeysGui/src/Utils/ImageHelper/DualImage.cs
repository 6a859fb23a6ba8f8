namespace FirstKeysGui.Utils.ImageHelper
{
	using System.Drawing;
	using System.Windows.Media.Imaging;

	/// <summary>
	/// A picture held both as the System.Drawing image that the core stores and as the frozen WPF
	/// bitmap that the views show. A null image stands for no picture and shows the blank bitmap.
	/// </summary>
	public class DualImage
	{
		private readonly Image _image;
		private readonly BitmapSource _bitmapSource;

		public DualImage(Image image)
		{
			_image = image;
			_bitmapSource = image == null ? ImageHelper.BlankBitmapSource : ImageHelper.ToBitmapSource(image);
		}

		public Image Image
		{
			get { return _image; }
		}

		public BitmapSource BitmapSource
		{
			get { return _bitmapSource; }
		}
	}
}
