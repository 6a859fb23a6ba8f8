/*
 * Routed-event arguments that carry the text of a clicked on-screen key, set once in the
 * constructor and read through Key.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.OnScreenKeyboard
{
    public class KeyClickEventArgs : RoutedEventArgs
    {
        private string _key = "";

        public KeyClickEventArgs(RoutedEvent routedEvent, string key)
          : base(routedEvent)
        {
            _key = key;
        }

        public string Key
        {
            get { return _key; }
        }
    }
}
