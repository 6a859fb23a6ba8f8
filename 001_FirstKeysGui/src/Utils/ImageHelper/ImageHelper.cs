namespace FirstKeysGui.Utils.ImageHelper
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	/// <summary>
	/// Conversions between System.Drawing images, which the core stores, and the WPF bitmaps the
	/// views show. Every result is a copy that does not depend on its input, so callers may
	/// dispose the input at once, and every BitmapSource is frozen, so it can be made on a worker
	/// thread.
	/// </summary>
	public static class ImageHelper
	{
		private static readonly string[] _imageExtensions =
			{ ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".emf", ".wmf", ".ico" };

		private static BitmapSource _blankBitmapSource;

		/// <summary>
		/// A 1x1 transparent bitmap, shown where there is no picture.
		/// </summary>
		public static BitmapSource BlankBitmapSource
		{
			get
			{
				if (_blankBitmapSource == null)
				{
					BitmapSource blank = BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[4], 4);
					blank.Freeze();
					_blankBitmapSource = blank;
				}
				return _blankBitmapSource;
			}
		}

		/// <summary>
		/// Converts an image, a metafile too, to a frozen BitmapSource. Null gives null.
		/// </summary>
		public static BitmapSource ToBitmapSource(Image image)
		{
			if (image == null)
				return null;

			using (Bitmap bitmap = new Bitmap(image))
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, ImageFormat.Png);
				stream.Position = 0;

				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				// OnLoad reads the whole stream now, so it may be closed when this returns.
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.StreamSource = stream;
				bitmapImage.EndInit();
				bitmapImage.Freeze();
				return bitmapImage;
			}
		}

		/// <summary>
		/// A copy of the image as a bitmap. Null gives null.
		/// </summary>
		public static Image Duplicate(Image image)
		{
			if (image == null)
				return null;

			return new Bitmap(image);
		}

		/// <summary>
		/// A copy of the image, scaled down keeping its proportions where its width or height is
		/// over maxDimension. A smaller image is copied at its own size. Null gives null.
		/// </summary>
		public static Image ApplySizeThreshold(Image image, int maxDimension)
		{
			if (image == null)
				return null;

			int largest = Math.Max(image.Width, image.Height);
			if (largest <= maxDimension)
				return new Bitmap(image);

			int width = Math.Max(1, image.Width * maxDimension / largest);
			int height = Math.Max(1, image.Height * maxDimension / largest);
			return new Bitmap(image, width, height);
		}

		/// <summary>
		/// Whether a file extension such as ".png" names a picture format that can be loaded.
		/// </summary>
		public static bool IsValidImageExtension(string extension)
		{
			if (String.IsNullOrEmpty(extension))
				return false;

			return Array.IndexOf(_imageExtensions, extension.ToLowerInvariant()) >= 0;
		}
	}
}
