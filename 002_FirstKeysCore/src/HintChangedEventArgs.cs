/*
 * Event data that carries a correct string, a stripped string and whether the hint is visible. The
 * values are set once in the constructor and exposed through read-only properties.
 */
using System;

namespace FirstKeysCore
{
    public class HintChangedEventArgs : EventArgs
    {
        string _correctString;
        string _strippedString;
        bool _isHintVisible;

        public string CorrectString { get { return _correctString; } }

        public string StrippedString { get { return _strippedString; } }

        public bool IsHintVisible { get { return _isHintVisible; } }

        public HintChangedEventArgs(string CorrectString, string StrippedString, bool IsHintVisible)
        {
            _correctString = CorrectString;
            _strippedString = StrippedString;
            _isHintVisible = IsHintVisible;
        }
    }
}
