using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Packaging;
using System.Xml;

// ReSharper disable once CheckNamespace
namespace FirstKeysCore.Util
{
    class ZipHelper
    {
        /// <summary>
        /// Accesses an Xml file stored in a ZIP archive file.
        /// </summary>
        public static XmlDocument ReadXmlFromZip(string zipFileName, string internalFileName)
        {
            XmlDocument xmlDoc = null;

            // Convert the given name to a "pack:" URI
            Uri partUri = PackUriHelper.CreatePartUri(new Uri(internalFileName, UriKind.Relative));

            // Read-only open, so a read-only zip file can be used and nothing is written back.
            using (Package package = Package.Open(zipFileName, FileMode.Open, FileAccess.Read))
            {
                if (!package.PartExists(partUri))
                    throw new ArgumentException("File not found within ZIP archive", internalFileName);

                PackagePart packagePart = package.GetPart(partUri);

                using (Stream packagePartStream = packagePart.GetStream())
                {

                    xmlDoc = new XmlDocument();
                    // No resolver, so external entities in the packaged XML are not fetched.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(packagePartStream);
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Adds an Xml file to a ZIP archive file.
        /// </summary>
        public static void AddToZip(XmlDocument xmlDocument,
            string zipFileName, string internalFileName)
        {
            if (xmlDocument == null)
                throw new ArgumentNullException("xmlDocument");

            // Convert the given name to a "pack:" URI
            Uri partUri = PackUriHelper.CreatePartUri(new Uri(
                internalFileName, UriKind.Relative));

            using (Package package = Package.Open(zipFileName, FileMode.OpenOrCreate))
            {
                // If the part exists already, delete it
                if (package.PartExists(partUri))
                    package.DeletePart(partUri);

                // The content type is empty; the part name comes from the pack URI, so
                // internalFileName must be a valid relative part name.
                PackagePart packagePart = package.CreatePart(partUri, "",
                                                             CompressionOption.Normal);

                using (Stream packagePartStream = packagePart.GetStream())
                    xmlDocument.Save(packagePartStream);
            }
        }

        /// <summary>
        /// Adds an Image file to a ZIP archive file.
        /// </summary>
        public static void AddToZip(Image image,
            string zipFileName, string internalFileName)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            // Convert the given name to a "pack:" URI
            Uri partUri = PackUriHelper.CreatePartUri(new Uri(
                internalFileName, UriKind.Relative));

            using (Package package = Package.Open(zipFileName, FileMode.OpenOrCreate))
            {
                // If the part exists already, delete it
                if (package.PartExists(partUri))
                    package.DeletePart(partUri);

                PackagePart packagePart = package.CreatePart(partUri, "",
                                                             CompressionOption.Normal);

                using (Stream packagePartStream = packagePart.GetStream())
                    image.Save(packagePartStream, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Accesses an Image file stored in a ZIP archive file.
        /// </summary>
        public static Image ReadImageFromZip(string zipFileName, string internalFileName)
        {
            Image image = null;

            // Convert the given name to a "pack:" URI
            Uri partUri = PackUriHelper.CreatePartUri(new Uri(internalFileName, UriKind.Relative));

            using (Package package = Package.Open(zipFileName, FileMode.Open, FileAccess.Read))
            {
                if (!package.PartExists(partUri))
                    throw new ArgumentException("File not found within ZIP archive", internalFileName);

                PackagePart packagePart = package.GetPart(partUri);

                // The image is copied, since one made by FromStream needs its stream while in use.
                using (Stream packagePartStream = packagePart.GetStream())
                using (Image streamImage = Image.FromStream(packagePartStream))
                    image = new Bitmap(streamImage);
            }

            return image;
        }
    }
}
