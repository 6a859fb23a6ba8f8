namespace FirstKeysGui.TeacherWindow.Information
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows;

	using FirstKeysCore;
	using FirstKeysGui.Localization;

	/// <summary>
	/// Values for the information tab. Each property is computed from the assembly or
	/// App.Localization on every read, and none is cached.
	/// </summary>
	public class InfoViewModel : INotifyPropertyChanged
	{
		#region Properties

		public string VersionInfoLabel
		{
			get
			{
				Assembly thisAssembly = Assembly.GetExecutingAssembly();
				Version v = thisAssembly.GetName().Version;

				return "First Keys " + v.ToString() + ".";
			}
		}

		public string CopyrightInfoLabel
		{
			get
			{
				return App.Localization.GetTranslation(General.CopyrightLabel);
			}
		}

		public string HelpContact
		{
			get
			{
                return "Example Customer Support\n01632 960000\nsupport@support.example\nwww.support.example";
			}
		}

		public string AlveniaInfoLabel
		{
			get { return App.Localization.GetTranslation(General.AlveniaInfoLabel); }
		}

		public string SensoryInfoLabel
		{
			get { return App.Localization.GetTranslation(General.SensorySoftwareInfoLabel); }
		}

		public Visibility IsTranslatorInfo
		{
			get
			{
				// The translator block is hidden unless both the logo path and the label are
				// non-empty.
				if((string.IsNullOrEmpty(TranslatorLogo)) || (string.IsNullOrEmpty(TranslatorInfoLabel)))
					return Visibility.Collapsed;
				else
					return Visibility.Visible;
			}
		}
		public string TranslatorLogo
		{
			get
			{
				string result = App.Localization.TranslatorImagePath;
				if(result != string.Empty)
					return result;
				return string.Empty;
			}
		}

		public string TranslatorInfoLabel
		{
			get
			{
				string result = App.Localization.GetTranslation(FirstKeysGui.Localization.General.TranslatorInfoLabel);
				// A result equal to the key's enum name, ignoring case, counts as a missing
				// translation. It is logged and returned as empty, which also hides the block.
				if(string.Compare(result, Enum.GetName(typeof(FirstKeysGui.Localization.General), FirstKeysGui.Localization.General.TranslatorInfoLabel), true) == 0)
				{
					ErrorLog.WriteEntry("Failed to find translator info for information tab", System.Diagnostics.EventLogEntryType.Warning);
					return string.Empty;
				}
				return result;
			}
		}

        public Visibility IsTranslatorPartnerInfo
        {
            get
            {
                // Same rule as IsTranslatorInfo, applied to the partner logo and label.
                if ((string.IsNullOrEmpty(TranslatorPartnerLogo)) || (string.IsNullOrEmpty(TranslatorPartnerInfoLabel)))
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public string TranslatorPartnerLogo
        {
            get
            {
                string result = App.Localization.TranslatorPartnerImagePath;
                if (result != string.Empty)
                    return result;
                return string.Empty;
            }
        }

        public string TranslatorPartnerInfoLabel
        {
            get
            {
                string result = App.Localization.GetTranslation(FirstKeysGui.Localization.General.TranslatorPartnerInfoLabel);
                // Same missing-translation test as TranslatorInfoLabel, applied to the partner
                // key.
                if (string.Compare(result, Enum.GetName(typeof(FirstKeysGui.Localization.General), FirstKeysGui.Localization.General.TranslatorPartnerInfoLabel), true) == 0)
                {
                    ErrorLog.WriteEntry("Failed to find translator info for information tab", System.Diagnostics.EventLogEntryType.Warning);
                    return string.Empty;
                }
                return result;
            }
        }

        #endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Private Methods

        private void OnPropertyChanged(string propertyName)
        {
        	if (PropertyChanged != null)
        		PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
		#endregion
	}
}
