namespace FirstKeysGui.TeacherWindow.EditExercises.SelectActivity
{
	/// <summary>
	/// View model for the SelectActivityWindow listbox.
	/// </summary>
	public class ActivityListItem
	{
		private string _name;
		private bool _greyedOut;

		/// <summary>
		/// Create new ActivityListItem
		/// </summary>
		public ActivityListItem(string name, bool greyedOut)
		{
			_name = name;
			_greyedOut = greyedOut;
		}

		/// <summary>
		/// The activity name
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Whether to grey this activity out (activity is not compatible with text list).
		/// </summary>
		public bool GreyedOut
		{
			get { return _greyedOut; }
		}

		/// <summary>
		/// The path to an image.
		/// </summary>
		public string ImageUrl
		{
			get
			{
				// Greyed-out (incompatible) activities show the warning image in place of the
				// activity image.
				if(_greyedOut)
					return @"..\..\..\Images\warning.png";
				else
					return @"..\..\..\Images\activity.png";
			}
		}

		/// <summary>
		/// The text to display in the window's title bar
		/// </summary>
		public string SelectActivityTitle
		{
			get { return App.Localization.GetTranslation(Localization.TeacherWindow.SelectActivityTitle); }
		}

		/// <summary>
		/// The text to display on the OK button.
		/// </summary>
		public string OkButton
		{
			get { return App.Localization.GetTranslation(Localization.General.OK); }
		}

		/// <summary>
		/// Equality and hash use only the name, so items that differ only in GreyedOut compare
		/// equal. A null name makes both methods throw.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(!(obj is ActivityListItem))
				return false;
			return _name.Equals(((ActivityListItem)obj).Name);
		}

		public override int GetHashCode()
		{
			return _name.GetHashCode();
		}
	}
}
