/*
 * Fetches an image over a single WebClient shared by all calls. DownloadImage returns a standalone
 * Bitmap copy. TryDownloadImage returns false with a null image for an empty address or any
 * failure.
 */
using System.Net;
using System.IO;
using System.Drawing;

namespace SymbolFinder
{
    static class DownloadHelper
    {
        /// <summary>
        /// A WebClient instance does not support concurrent operations, so overlapping calls share
        /// this one client.
        /// </summary>
        static WebClient _client;

        static DownloadHelper()
        {
            _client = new WebClient();
        }

        public static Image DownloadImage(string address)
        {
            // The image is copied, since one made by FromStream needs its stream while in use.
            using (Stream stream = _client.OpenRead(address))
            using (Image streamImage = Image.FromStream(stream))
            {
                return new Bitmap(streamImage);
            }
        }

        public static bool TryDownloadImage(string address, out Image image)
        {
            // An empty address is rejected before any request is made.
            if (string.IsNullOrEmpty(address))
            {
                image = null;
                return false;
            }

            try
            {
                image = DownloadImage(address);
                return true;
            }
            catch
            {
                image = null;
                return false;
            }
        }
    }
}
