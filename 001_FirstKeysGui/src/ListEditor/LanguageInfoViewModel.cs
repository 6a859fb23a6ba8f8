using System;
using System.Globalization;

namespace FirstKeysGui.ListEditor
{
	/// <summary>
	/// One entry of the list editor's language choice: the core's language id and its display
	/// name.
	/// </summary>
	public class LanguageInfoViewModel
	{
		private string _langId;
		private string _name;

		/// <summary>
		/// Throws CultureNotFoundException if the id is not a culture name known to .NET.
		/// </summary>
		public LanguageInfoViewModel(string langId)
		{
			if (String.IsNullOrEmpty(langId))
				throw new ArgumentNullException("langId");

			_name = CultureInfo.GetCultureInfo(langId).DisplayName;
			_langId = langId;
		}

		/// <summary>
		/// The id as the core names the language, e.g. "EN-GB".
		/// </summary>
		public string LangId
		{
			get { return _langId; }
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
