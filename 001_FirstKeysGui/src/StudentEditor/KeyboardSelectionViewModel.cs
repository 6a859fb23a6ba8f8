/*
 * The view fills its list from Keyboards, which comes straight from the LanguageInfo, and writes
 * the chosen item back through SelectedKeyboardLayout. Each change raises notifications for both
 * the selection and KeyboardPreview, so the preview is built again by GetCustomKeyboard with the
 * student's high-contrast setting. The window title and button labels are looked up in
 * App.Localization each time they are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.Users;
using FirstKeysGui.Localization;
using FirstKeysGui.OnScreenKeyboard;

namespace FirstKeysGui.StudentEditor
{
    /// <summary>
    /// Lets the teacher pick one of a language's keyboard layouts for a student. The chosen layout
    /// is previewed in the student's colours; it is written to the student only by the caller,
    /// after OK.
    /// </summary>
    public class KeyboardSelectionViewModel : INotifyPropertyChanged
    {
        #region Members

        private LanguageInfo _languageInfo;
        private IUser _student;
        /// <summary>
        /// Null until the view sets a selection, and KeyboardPreview passes it on as it is.
        /// </summary>
        private KeyboardLayout _selectedKeyboardLayout;

        #endregion


        #region Constructor

        public KeyboardSelectionViewModel(LanguageInfo languageInfo, IUser student)
        {
            // Rejecting nulls here lets the properties use both fields without further checks.
            if(languageInfo == null)
            {
                throw new ArgumentNullException("languageInfo");
            }
            if(student == null)
            {
                throw new ArgumentNullException("student");
            }
            _languageInfo = languageInfo;
            _student = student;
        }

        #endregion


        #region Properties

        public List<KeyboardLayout> Keyboards
        {
            get
            {
                // The language's own list object is returned, so anything added to it through this
                // property changes the LanguageInfo too.
                return _languageInfo.Keyboards;
            }
        }

        public KeyboardLayout SelectedKeyboardLayout
        {
            get
            {
                return _selectedKeyboardLayout;
            }
            set
            {
                // Setting the current layout again raises no events.
                if(_selectedKeyboardLayout != value)
                {
                    _selectedKeyboardLayout = value;
                    OnPropertyChanged("SelectedKeyboardLayout");
                    // KeyboardPreview has no backing field, so this tells bindings to read it
                    // again for the new layout.
                    OnPropertyChanged("KeyboardPreview");
                }
            }
        }

        public KeyboardLayoutViewModel KeyboardPreview
        {
            get
            {
                // UseHighContrastColours is read at each get rather than once in the constructor.
                return KeyboardLayoutViewModel.GetCustomKeyboard(_selectedKeyboardLayout, _student.UseHighContrastColours);
            }
        }

        public string WindowTitle
        {
            get
            {
                return App.Localization.GetTranslation(Localization.StudentEditor.SelectKeyboardLayoutTitle);
            }
        }

        public string OkButton
        {
            get
            {
                return App.Localization.GetTranslation(General.OK);
            }
        }

        public string CancelButton
        {
            get
            {
                return App.Localization.GetTranslation(General.Cancel);
            }
        }

        #endregion


        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the event is null, and nothing is raised.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
