using System;

namespace FirstKeysCore
{
    /// <summary>
    /// A class to hold the event arguments for a key press event.
    /// </summary>
    public class KeyPressedEventArgs : EventArgs
    {
        private string _keys;
        private bool _correctKey;

        /// <summary>
        /// Both values are stored as given and cannot change afterwards, since the properties only
        /// have getters.
        /// </summary>
        public KeyPressedEventArgs(string keys, bool correctKey)
        {
            _keys = keys;
            _correctKey = correctKey;
        }

        /// <summary>
        /// The text of the key press exactly as passed to the constructor.
        /// </summary>
        public string Keys
        {
            get
            {
                return _keys;
            }
        }

        /// <summary>
        /// Is this what the user should be typing?
        /// </summary>
        public bool IsCorrectKey
        {
            get
            {
                return _correctKey;
            }
        }
    }
}
