namespace FirstKeysGui.Utils
{
	using FirstKeysCore.FolderManager;
	using FirstKeysCore.TextLists;

	/// <summary>
	/// Text lists are named "folder\list" in the GUI: the folder under the text-list root and the
	/// list in it.
	/// </summary>
	public static class TextListHelper
	{
		/// <summary>
		/// Splits at the last '\'. Without one, the folder is empty and the name is the whole
		/// string: "Animals\Pets" gives "Animals" and "Pets", "Animals" gives "" and "Animals".
		/// </summary>
		public static void SplitName(string fullName, out string folder, out string name)
		{
			int separator = fullName.LastIndexOf('\\');
			if (separator < 0)
			{
				folder = string.Empty;
				name = fullName;
			}
			else
			{
				folder = fullName.Substring(0, separator);
				name = fullName.Substring(separator + 1);
			}
		}

		/// <summary>
		/// The text list named "folder\list", or null for an empty name, a folder or a list that
		/// does not exist.
		/// </summary>
		public static ITextList GetTextList(string fullName)
		{
			if (string.IsNullOrEmpty(fullName))
				return null;

			string folder;
			string name;
			SplitName(fullName, out folder, out name);

			if (!TextListExists(folder, name))
				return null;

			return App.FKCore.TextListRootDir[folder][name];
		}

		/// <summary>
		/// Whether the text-list folder holds a list of that name. Both compare ignoring case.
		/// </summary>
		public static bool TextListExists(string folder, string name)
		{
			if (folder == null || name == null)
				return false;

			FolderManager<TextList> root = App.FKCore.TextListRootDir;
			return root.ContainsName(folder) && root[folder].ContainsName(name);
		}
	}
}
