using System;

namespace FirstKeysCore.TextListLanguageInfo
{
    /// <summary>
    /// Class that contains data to describe a KeyBoardLayout key.
    /// </summary>
    public class KeyboardKey
    {
        private string _keyText;
        private string _keyColour;
        private string _textColour;
        private string _textOutlineColour;
        private string _borderColour;
        private bool _isVisible;
        private int _width;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public KeyboardKey ()
        {
        }

        /// <summary>
        /// Required constructor.
        /// </summary>
        /// <param name="keyText">String text content to be displayed as the key's text.</param>
        public KeyboardKey(string keyText)
        {
            // Only this constructor sets defaults; the parameterless one, used when deserialising,
            // leaves colours null, width 0 and visibility false.
            _keyText = keyText;
            // Colours are stored as names rather than values, so the display code must be able to
            // resolve names such as "DarkGray".
            _keyColour = "White";
            _textColour = "Black";
            _textOutlineColour = "Black";
            _borderColour = "DarkGray";
            // Width 1 is the standard key size; the value is a multiple of it, not pixels.
            _width = 1;
        }     
        
        /// <summary>
        /// Key display text.
        /// </summary>
        public string KeyText { get { return _keyText; } set { _keyText = value; } }

        /// <summary>
        /// Key background colour
        /// </summary>
        public string KeyColour { get { return _keyColour; } set { _keyColour = value; } }

        /// <summary>
        /// Text display colour.
        /// </summary>
        public string TextColour { get { return _textColour; } set { _textColour = value; } }

        /// <summary>
        /// Text outline display colour.
        /// </summary>
        public string TextOutlineColour { get { return _textOutlineColour; } set { _textOutlineColour = value; } }

        /// <summary>
        /// Key outline colour.
        /// </summary>
        public string BorderColour { get { return _borderColour; } set { _borderColour = value; } }

        /// <summary>
        /// Whether the key is to appear in the UI, even when present in the textlist.
        /// </summary>
        /// <remarks>
        /// This can be used, for example, when an home key should be displayed, but is an empty string, for example
        /// due to a Russian textlist requiring a special glyph, accessible by a different finger. It can't be included
        /// in the textlist since Russian is the default language, however it should appear in the UI to assist the Student,
        /// even though no text is actually entered into the textlist.
        /// </remarks>
        public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }

        /// <summary>
        /// Key width as a multiple of a standard key, default 1; 0 when built with the
        /// parameterless constructor.
        /// </summary>
        public int Width { get { return _width; } set { _width = value; } }
    }
}
