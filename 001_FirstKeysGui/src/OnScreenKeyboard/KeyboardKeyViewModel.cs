using System.ComponentModel;
using System.Windows.Media;
using FirstKeysCore.TextListLanguageInfo;

namespace FirstKeysGui.OnScreenKeyboard
{
    /// <summary>
    /// View model for one on-screen key: the core key's text, colours and width, plus the hint and
    /// pressed states the layout sets. Case, click state, contrast and the hint and highlight
    /// brushes are read from the layout the key belongs to.
    /// </summary>
    public class KeyboardKeyViewModel : INotifyPropertyChanged
    {
        #region Constructors
        public KeyboardKeyViewModel(KeyboardLayoutViewModel keyboardLayout, KeyboardKey key)
        {
            _keyboardLayout = keyboardLayout;
            _key = key;
        }
        #endregion //Constructors

        #region Public Methods
        /// <summary>
        /// The text shown on the key, in capitals when the layout shows an upper-case keyboard.
        /// </summary>
        public string Label
        {
            get { return _keyboardLayout.IsUpper ? _key.KeyText.ToUpper() : _key.KeyText; }
        }

        /// <summary>
        /// The text passed to the exercise when the key is clicked, always in the core's own case.
        /// </summary>
        public string KeyToType
        {
            get { return _key.KeyText; }
        }

        public bool IsHint
        {
            get { return _isHint; }
            set
            {
                if (_isHint != value)
                {
                    _isHint = value;
                    OnPropertyChanged("IsHint");
                    OnPropertyChanged("KeyBrush");
                }
            }
        }

        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                if (_isPressed != value)
                {
                    _isPressed = value;
                    OnPropertyChanged("IsPressed");
                    OnPropertyChanged("KeyBrush");
                }
            }
        }

        public bool IsClickEnabled
        {
            get { return _keyboardLayout.IsClickEnabled; }
        }

        /// <summary>
        /// The key's face: the highlight brush while pressed, else the hint brush while hinted, else
        /// the key colour (the high-contrast background in high contrast).
        /// </summary>
        public Brush KeyBrush
        {
            get
            {
                if (_isPressed)
                    return _keyboardLayout.HighlightBrush;

                if (_isHint)
                    return _keyboardLayout.HintBrush;

                return (Brush)new BrushConverter().ConvertFromString(_keyboardLayout.IsHighContrast
                    ? Properties.Resources.HighContrastBackgroundColour : _key.KeyColour);
            }
        }

        public string TextColour
        {
            get { return _keyboardLayout.IsHighContrast ? Properties.Resources.HighContrastTextColour : _key.TextColour; }
        }

        public string BorderColour
        {
            get { return _keyboardLayout.IsHighContrast ? Properties.Resources.HighContrastBorderColour : _key.BorderColour; }
        }

        /// <summary>
        /// The key's width in pixels; the core gives it as a multiple of a standard key.
        /// </summary>
        public double Width
        {
            get { return _key.Width * KEY_WIDTH; }
        }
        #endregion //Public Methods

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion //INotifyPropertyChanged Members

        #region Private Members
        /// <summary>
        /// The width in pixels of a standard key.
        /// </summary>
        private const double KEY_WIDTH = 60;

        private readonly KeyboardLayoutViewModel _keyboardLayout;
        private readonly KeyboardKey _key;
        private bool _isHint;
        private bool _isPressed;
        #endregion //Private Members
    }
}
