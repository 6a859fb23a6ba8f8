namespace FirstKeysGui.ListEditor.PictureBrowser
{
	using System;
	using System.Drawing;
	using System.IO;
	using FirstKeysCore;
	using FirstKeysGui.Utils.ImageHelper;

	/// <summary>
	/// The view model for the folder results display.
	/// </summary>
	public class FolderResultViewModel : IResultViewModel
	{
		private string _folderPath;
		private string _name;

		public FolderResultViewModel(string path)
		{
			_folderPath = path;
			// Path.GetFileName returns the last segment, and a path ending in a separator gives an
			// empty name.
			_name = Path.GetFileName(_folderPath);
		}

		public FolderResultViewModel(string path, string name)
		{
			_folderPath = path;
			_name = name;
		}

		#region IResultViewModel Members

		public string Name
		{
			get { return _name; }
		}

		public string TargetPath
		{
			get { return _folderPath; }
		}

		public object WpfImage
		{
			get
			{
				if(System.IO.Directory.Exists(_folderPath))
				{
					// A drive root shows the drive image, except for the parent-folder entry,
					// which keeps the folder image.
					if(new DirectoryInfo(_folderPath).Root.FullName == _folderPath && _name != App.Localization.GetTranslation(Localization.TextLists.ParentFolder)) 
						return @"..\..\..\Images\drive.png";

					var iconPath = Path.Combine(_folderPath, "foldericon.emf");
					if(File.Exists(iconPath))
					{
						try
						{
							// The bitmap source is built inside the using, before the file image
							// is disposed. Load failures are logged and fall back to the folder
							// image.
							using(var image = Image.FromFile(iconPath))
							{
								var img = ImageHelper.ApplySizeThreshold(image, 500);
								return ImageHelper.ToBitmapSource(img);
							}
						}
						catch(Exception ex)
						{
							ErrorLog.WriteEntry("Failed to load folder thumbnail: " + iconPath, ex, System.Diagnostics.EventLogEntryType.Warning);
						}
					}
				}
				return @"..\..\..\Images\Folder.png";
			}
		}

		public DualImage DualImage
		{
			// Folders have no DualImage, so callers must tell folder results apart before asking
			// for it.
			get { throw new InvalidOperationException("You should never get the DualImage for a folder."); }
		}

		#endregion
	}
}
