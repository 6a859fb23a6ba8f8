using System;
using FirstKeysGui.Utils.ImageHelper;

namespace FirstKeysGui.ListEditor
{
	/// <summary>
	/// Handler for a picture clicked in the picture browser or the symbol search.
	/// </summary>
	public delegate void PictureClickedHandler(object sender, PictureClickedEventArgs e);

	/// <summary>
	/// Arguments for the event raised when a picture has been clicked.
	/// </summary>
	public class PictureClickedEventArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// Holds whatever was passed in, including null; the symbol search passes a DualImage
		/// wrapping null to mean "no picture".
		/// </summary>
		private DualImage _picture;
		#endregion

		#region Constructors

		/// <summary>
		/// Creates the event arguments for the given picture.
		/// </summary>
		/// <param name="picture">The picture that was clicked.</param>
		public PictureClickedEventArgs(DualImage picture)
		{
			_picture = picture;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the picture that was clicked.
		/// </summary>
		public DualImage Picture
		{
			get { return _picture; }
		}
		#endregion
	}
}
