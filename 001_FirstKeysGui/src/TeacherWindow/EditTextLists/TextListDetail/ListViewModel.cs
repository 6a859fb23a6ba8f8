namespace FirstKeysGui.TeacherWindow.EditTextLists.TextListDetail
{
	using System.Collections.Generic;
	using System.Linq;
	using FirstKeysCore.TextLists;

	/// <summary>
	/// View model for the ListView control: the text list selected in the tree, named by its
	/// "folder\list" path.
	/// </summary>
	public class ListViewModel
	{
		private string _path;
		private ITextList _textList;

		public ListViewModel(string path, ITextList textList)
		{
			if(path == null)
				throw new System.ArgumentNullException("path");
			if(textList == null)
				throw new System.ArgumentNullException("textList");

			_path = path;
			_textList = textList;
		}

		/// <summary>
		/// The text to display above the list: its "folder\list" path in the text-list tree.
		/// </summary>
		public string Path
		{
			get { return _path; }
		}

		/// <summary>
		/// The number of words, for example "12 words".
		/// </summary>
		public string Description
		{
			get { return App.Localization.GetTranslation(Localization.TextLists.Description, _textList.Items.Count); }
		}

		/// <summary>
		/// The words of the list, in file order.
		/// </summary>
		public IEnumerable<string> Words
		{
			get { return _textList.Items.Select(item => item.Text).ToList(); }
		}

		public string EditTextListButton
		{
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.EditTextListButton); }
		}

		public string RenameTextListButton
		{
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.RenameTextListButton); }
		}

		public string CopyTextListButton
		{
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.CopyTextListButton); }
		}

		public string DeleteTextListButton
		{
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.DeleteTextListButton); }
		}
	}
}
