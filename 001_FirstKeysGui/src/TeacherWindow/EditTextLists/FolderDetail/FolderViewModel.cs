namespace FirstKeysGui.TeacherWindow.EditTextLists.FolderDetail
{
	using FirstKeysCore;
	using FirstKeysGui.Utils;

	/// <summary>
	/// View model for the FolderView control
	/// </summary>
	public class FolderViewModel
	{
		private string _dispayName;
		private string _path;

		public FolderViewModel(string path)
		{
			if(path == null)
				throw new System.ArgumentNullException("path");

			// Trimming trailing separators keeps "C:\Lists\" and "C:\Lists" splitting to the same
			// name.
			_path = path.TrimEnd(System.IO.Path.DirectorySeparatorChar);

			string parentPath = null;
			TextListHelper.SplitName(_path, out parentPath, out _dispayName);

			// An empty name falls back to a fixed, untranslated title, unlike the exercises folder
			// view.
			if(_dispayName.Length == 0)
				_dispayName = "Text Lists";
		}

		/// <summary>
		/// The text to display above the list
		/// </summary>
		public string DisplayName
		{
			get { return _dispayName; }
		}

		/// <summary>
		/// The text to display on the Rename button.
		/// </summary>
		public string RenameFolderButton
		{
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.RenameFolderButton); }
		}

		/// <summary>
		/// The text to display on the Delete button.
		/// </summary>
		public string DeleteFolderButton
		{
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.DeleteFolderButton); }
		}
	}
}
