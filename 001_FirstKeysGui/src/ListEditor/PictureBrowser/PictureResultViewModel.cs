using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using FirstKeysCore;
using FirstKeysGui.Utils.ImageHelper;

namespace FirstKeysGui.ListEditor.PictureBrowser
{
	/// <summary>
	/// View model for a picture in the search results.
	/// </summary>
	public class PictureResultViewModel : IResultViewModel, INotifyPropertyChanged
	{
		#region Fields
		
		/// <summary>
		/// Set only by the path constructor; the name and image constructor leaves it null and
		/// marks the image as already loaded.
		/// </summary>
		private string _imagePath;
		private DualImage _dualImage;

		private bool _isImageLoaded;
		#endregion

		#region Properties

		/// <summary>
		/// Gets the name of the result model entity.  In this case the name of the picture.
		/// </summary>
		public string Name { get { return _name; } }
		/// <summary>
		/// The path constructor takes the file name without extension, e.g. "C:\Pics\cat.png" gives
		/// "cat".
		/// </summary>
		private string _name = string.Empty;

		/// <summary>
		/// Gets the image accessor for the result model entity.
		/// </summary>
		public object WpfImage 
		{
			// Valid once _dualImage is set, either by the name and image constructor or by
			// LoadImage, which then raises a change notification for this property.
			get { return _dualImage.BitmapSource; }
		}
		
		public DualImage DualImage { get { return _dualImage; }  }

		/// <summary>
		/// Gets whether or not the result model entity should be displayed.
		/// </summary>
		public bool Visible { get { return _visible; } }
		private bool _visible = true;

		/// <summary>
		/// Gets whether or not the result model entity has loaded its image.
		/// </summary>
		public bool IsImageLoaded { get { return _isImageLoaded; } }
		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// Creates a picture result from the given arguments.
		/// </summary>
		/// <param name="name">The name of the picture.</param>
		/// <param name="image">The wpf image.</param>
		public PictureResultViewModel(string name, DualImage image)
		{
			// Results built from an existing image skip loading, and LoadImage throws
			// InvalidOperationException once the loaded flag is set.
			_name = name;
			_dualImage = image;

			// Do not reload image.
			_isImageLoaded = true;
		}

		/// <summary>
		/// Creates a view model from the given arguments.
		/// </summary>
		/// <param name="imagePath">The path of the file to load.</param>
		/// <exception cref="ArgumentNullException"><em>imagePath</em> is <c>null</c>
		/// or <see cref="String.Empty">empty</see>.</exception>
		public PictureResultViewModel(string imagePath)
		{
			// Sanity check: ensure our parameters are non-null.
			if (string.IsNullOrEmpty(imagePath))	throw new ArgumentNullException("imagePath");

			// Store the image path (but don't load the image), and set the name from the file name
			_name = System.IO.Path.GetFileNameWithoutExtension(imagePath);
			// Decoding is deferred to LoadImage on the browse worker, so listing a large folder
			// does not open every file.
			_imagePath = imagePath;
		}

		/// <summary>
		/// Cleans up the picture result.
		/// </summary>
		~PictureResultViewModel() { }
		#endregion

		#region Public Methods

		/// <summary>
		/// Loads the image from file into
		/// the Picture property to be displayed. Sets the
		/// visibility of the view model, based upon whether the
		/// image could be resized to the maximum dimension given.
		/// </summary>
		public void LoadImage()
		{
			// Sanity check: can't load image if already loaded.
			if (_isImageLoaded) throw new System.InvalidOperationException("Cannot load image: already loaded.");

			// Missing files, non-image extensions and foldericon.emf are marked loaded but hidden,
			// so the browse worker removes them instead of trying them again.
			if (!System.IO.File.Exists(_imagePath) ||
				!ImageHelper.IsValidImageExtension(System.IO.Path.GetExtension(_imagePath)) ||
				System.IO.Path.GetFileName(_imagePath).Equals("foldericon.emf", StringComparison.InvariantCultureIgnoreCase))
			{
				_isImageLoaded = true;
				_visible = false;
				return;
			}

			// Stays null when loading fails with OutOfMemoryException, which System.Drawing also
			// raises for unreadable image data; the result is then hidden like any non-image.
			System.Drawing.Image image = null;
			try
			{
				// Create the image from the file.
				using (System.Drawing.Image img = System.Drawing.Image.FromFile(_imagePath))
				{
					// Resize the image.
					image = ImageHelper.ApplySizeThreshold(img, 500);
				}
			}
			catch(OutOfMemoryException)
			{
				ErrorLog.WriteEntry("Out of memory when loading image: " + _imagePath, System.Diagnostics.EventLogEntryType.Warning);
			}

			_dualImage = new DualImage(image);
			_visible = image != null;
			// Set on every path out of this method, so the browse worker moves on to the next
			// unloaded result.
			_isImageLoaded = true;

			// Notify that the image has been loaded for the binding.
			OnPropertyChanged("WpfImage");
		}
		#endregion
		#region implement INotifyPropertyChanged
		
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// When a property changes its value this method is called to raise the
		/// <see cref="PropertyChanged"/> event. This is to allow updated bindings to this
		/// property's value.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed. This is used to specifically update
		/// its bindings.</param>
		/// <remarks>It is the responsibility of the setter of this property to call this method when the property has
		/// been updated.</remarks>
		private void OnPropertyChanged(string propertyName)
		{
			// LoadImage calls this from the browse worker thread, so handlers run on that thread.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
