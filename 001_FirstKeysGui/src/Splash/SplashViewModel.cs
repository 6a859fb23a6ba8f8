using System;

namespace FirstKeysGui.Splash
{
    /// <summary>
    /// View model for the splash window shown while First Keys starts.
    /// </summary>
    public class SplashViewModel
    {
        /// <summary>
        /// The splash image for the current locale, or null where FirstKeysText found none.
        /// </summary>
        public string SplashImage
        {
            get
            {
                string path = App.Localization.SplashImagePath;
                return String.IsNullOrEmpty(path) ? null : path;
            }
        }
    }
}
