namespace FirstKeysGui.TeacherWindow.EditExercises.FolderDetail
{
	using Utils;

	/// <summary>
	/// View model for the FolderView control
	/// </summary>
	public class FolderViewModel
	{
		private string _displayName;
		private string _path;

		public FolderViewModel(string path)
		{
			if(path == null)
				throw new System.ArgumentNullException("path");

			// Trailing separators are trimmed so "C:\Lists\Animals\" and "C:\Lists\Animals" are
			// split into the same name.
			_path = path.TrimEnd(System.IO.Path.DirectorySeparatorChar);

			string parentPath = null;
			FirstKeysGui.Utils.TextListHelper.SplitName(_path, out parentPath, out _displayName);

			// An empty name falls back to the translated text list title.
			if(_displayName.Length == 0)
				_displayName = App.Localization.GetTranslation(Localization.TeacherWindow.TextListTitle);
		}

		/// <summary>
		/// The text to display above the list
		/// </summary>
		public string DisplayName
		{
			get { return _displayName; }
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
