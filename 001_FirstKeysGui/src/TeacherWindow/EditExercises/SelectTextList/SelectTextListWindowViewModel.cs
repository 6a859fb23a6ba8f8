namespace FirstKeysGui.TeacherWindow.EditExercises.SelectTextList
{
	/// <summary>
	/// View model for the SelectTextListWindow XAML window
	/// </summary>
	public class SelectTextListWindowViewModel
	{
		/// <summary>
		/// The title of the window 
		/// </summary>
		public string SelectTextListTitle
		{
			// Each getter looks up the translation on every read, so the text follows the current
			// App.Localization.
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.SelectTextListTitle); }
		}

		/// <summary>
		/// The display text for the OK button
		/// </summary>
		public string OkButton
		{
			get { return App.Localization.GetTranslation(Localization.General.OK); }
		}
	}
}
