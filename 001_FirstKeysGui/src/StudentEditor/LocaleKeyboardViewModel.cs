/*
 * Holds one locale's row for the student editor's keyboard panel: the locale id, its .NET culture
 * display name and the keyboard layout chosen for it. The constructor checks the id against
 * App.FKCore.TextListLangInfoList and keeps the given layout only if that language has a keyboard
 * with that exact name, otherwise it takes the language's default layout. Only the layout can
 * change after construction, and each set raises PropertyChanged so bound views refresh.
 */
using System;

using FirstKeysCore;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysGui.Localization;
using System.ComponentModel;
using System.Globalization;

namespace FirstKeysGui.StudentEditor
{
    public class LocaleKeyboardViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Members

        private string _localeName;
        private string _localeId;
        private string _layout;

        #endregion


        #region Constructor

        public LocaleKeyboardViewModel(String localeId, String layout)
        {
            if(String.IsNullOrEmpty(localeId) == true)
            {
                // An empty id is rejected here too, also as ArgumentNullException.
                throw new ArgumentNullException("localeId");
            }

            // Get a reference to the LanguageInfo for the id given
            LanguageInfo lang;
            // Whatever exception the lookup throws for an unknown id is replaced by
            // ArgumentOutOfRangeException, so callers see one exception type.
            try
            {
                lang = App.FKCore.TextListLangInfoList[localeId];
            }
            catch
            {
                throw new ArgumentOutOfRangeException("localeId");
            }
            _localeId = localeId;

            // The shown name comes from .NET culture data for the id, not from the LanguageInfo.
            _localeName = CultureInfo.GetCultureInfo(localeId).DisplayName;

            // Check for a valid layout
            if((String.IsNullOrEmpty(layout) == false) && (lang.Keyboards.Exists(kbd => kbd.Name == layout) == true))
            {
                // Example: a layout whose name matches one of lang.Keyboards is kept as is, while
                // null, "" or an unmatched name falls to the default below.
                _layout = layout;
            }
            // Get Default
            else
            {
                _layout = lang.DefaultKeyboardLayout;
            }
        }

        #endregion


        #region Properties

        public string LocaleName
        {
            get
            {
                return _localeName;
            }
        }

        public string LocaleId
        {
            get
            {
                return _localeId;
            }
        }

        public string KeyboardLayoutName
        {
            get
            {
                return _layout;
            }
            // Unlike the constructor, the setter does not check the name against the language's
            // keyboards, and it raises the event even when the value is unchanged.
            set
            {
                _layout = value;
                OnPropertyChanged("KeyboardLayoutName");
            }
        }

        #endregion


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
