/*
 * Holds one text with a gap flag for each character and an optional picture. The picture is kept
 * either as an image in memory or as the name of an image inside a zip file, which is loaded on
 * demand. Changing the text resizes the gap flags, so Text has to be set before IsGap.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using FirstKeysCore.Util;

namespace FirstKeysCore.TextLists
{
    public class FKTextInfo : ITextInfo
    {
        bool[] _isGap = new bool[0];
        string _text;
        Image _picture;

        /// <summary>
        /// Releases the in-memory picture, if any, when the object is collected.
        /// </summary>
        ~FKTextInfo()
        {
            if (_picture != null)
            {
                _picture.Dispose();
                _picture = null;
            }
        }

        public string Text
        {
            get { return _text; }
            // Setting the same text keeps the flags. Otherwise the flags of the shared positions
            // are kept only when one text starts with the other: "cat" with flags 101 set to
            // "cats" gives 1010, while "dog" clears all flags.
            set
            {
                if(value == _text)
                {
                    return;
                }

                // update IsGap
                var newIsGap = new bool[value.Length];
                if(_text != null)
                {
                    if (_text.StartsWith(value) || value.StartsWith(_text))
                    {
                        for (var i = 0; i < Math.Min(_text.Length, value.Length); i++)
                        {
                            newIsGap[i] = _isGap[i];
                        }
                    }
                }

                _text = value;

                _isGap = newIsGap;
            }
        }

        string _zipFileName;
        string _imageFileName;

        public void SetPictureLocation(string zipFileName, string imageFileName)
        {
            _zipFileName = zipFileName;
            _imageFileName = imageFileName;
        }

        /// <summary>
        /// Swaps the last folder in the zip path for newFolderName: "Lists\Animals\animals.zip"
        /// renamed from "Animals" to "Pets" becomes "Lists\Pets\animals.zip". The check only looks
        /// for oldFolderName anywhere in the path, and nothing changes when no zip path is stored.
        /// </summary>
        public void RenamePictureFolderLocation(string oldFolderName, string newFolderName)
        {
            if (string.IsNullOrEmpty(oldFolderName))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrEmpty(newFolderName))
            {
                throw new ArgumentNullException();
            }

            if (!string.IsNullOrEmpty(_zipFileName))
            {
                if (!_zipFileName.Contains(oldFolderName))
                {
                    throw new InvalidOperationException("Picture location is not currently oldFolderName.");
                }
                // Only the folder part of the path changes.
                string folderPath = Path.GetDirectoryName(_zipFileName);
                _zipFileName = Path.Combine(Path.Combine(Path.GetDirectoryName(folderPath), newFolderName), Path.GetFileName(_zipFileName));
            }
        }


        /// <summary>
        /// Example: "Lists\Animals\animals.zip" renamed from "animals" to "pets" gives
        /// "Lists\Animals\pets.zip", keeping the folder and extension.
        /// </summary>
        public void RenamePictureLocation(string oldTextListName, string newTextListName)
        {
            if (string.IsNullOrEmpty(oldTextListName))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrEmpty(newTextListName))
            {
                throw new ArgumentNullException();
            }

            if (!string.IsNullOrEmpty(_zipFileName))
            {
                if (!_zipFileName.Contains(oldTextListName))
                {
                    throw new InvalidOperationException("Picture location is not currently oldTextListName.");
                }
                // Only the file name changes; the list's file is named after the list.
                _zipFileName = Path.Combine(Path.GetDirectoryName(_zipFileName), newTextListName + Path.GetExtension(_zipFileName));
            }
        }

        public Image Picture
        {
            get
            {
                // An in-memory picture is handed out as a new Bitmap copy, so a caller that
                // disposes the result does not dispose the stored image.
                if (_picture != null)
                {
                    return new Bitmap(_picture);
                }

                if (string.IsNullOrEmpty(_zipFileName) ||
                    string.IsNullOrEmpty(_imageFileName))
                {
                    return null;
                }

                try
                {
                    // Without an in-memory picture, the image is read from the zip on every get.
                    // Any failure is logged and gives null.
                    return ZipHelper.ReadImageFromZip(_zipFileName, _imageFileName);
                }
                catch(Exception ex)
                {
                    ErrorLog.WriteEntry("Failed to load image '" + _imageFileName + "' from zip file '" + _zipFileName + "'.", ex, EventLogEntryType.Warning);
                    return null;
                }
            }
            set
            {
                // Setting a picture disposes the previous one and forgets the zip location, so
                // from then on the in-memory image is used.
                if (_picture != null)
                {
                    _picture.Dispose();
                    _picture = null;
                }
                _picture = value;
                _zipFileName = null;
                _imageFileName = null;
            }
        }

        public bool[] IsGap
        {
            get { return _isGap; }

            set
            {
                // The array must match the current text length, so Text must already be set.
                if (value.Length != _text.Length)
                {
                    throw new Exception("IsGap array number of items not equal to text length");
                }
                _isGap = value;
            }
        }

        public static FKTextInfo Copy(FKTextInfo original)
        {
            var newobj = new FKTextInfo();
            newobj.Text = string.Copy(original.Text);
            // The getter returns a copy or a freshly read image, so the new object holds an image
            // in memory, or none, instead of the zip location.
            newobj.Picture = original.Picture;
            // Gap flags are copied into the array the Text setter has just sized, not shared with
            // the original.
            for (var i = 0; i < original.Text.Length; i++)
            {
                newobj.IsGap[i] = original.IsGap[i];
            }
            return newobj;
        }
    }
}
