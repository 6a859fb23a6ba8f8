/*
 * Holds one text list: a language code and a list of text items, each with its text, an optional
 * picture and one gap flag per character. It is stored as a zip file whose index.xml lists the
 * items and names the pictures stored beside it. ReadXmlFile appends the items from such a file,
 * and WriteXmlFile writes a fresh one. Changing Name or FolderName after they were first set moves
 * each item's picture location to match, and CopyProperties fills a new list from an existing one
 * for editing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using FirstKeysCore.FolderManager;
using FirstKeysCore.Util;

namespace FirstKeysCore.TextLists
{
    public class TextList : ITextList, IFolderObject
    {
        string _name;
        string _folderName;
        string _languageInfo;
        List<ITextInfo> _items = new List<ITextInfo>();
        string _extension = ".textlist";

        public TextList()
        {
            _items = new List<ITextInfo>();
        }

        public List<ITextInfo> Items
        {
            get { return _items; }
        }

        public string Name
        {
            get { return _name; }
            // The first assignment, while the old name is null, only stores the value; later ones
            // rename each item's picture location, logging and skipping any item whose rename
            // throws.
            set
            {
                string oldName = _name;
                _name = value;
                if (oldName != null)
                {
                    foreach (FKTextInfo textInfo in _items)
                    {
                        try
                        {
                            textInfo.RenamePictureLocation(oldName, value); //Rename pictures associated with the textlist.
                        }
                        catch (Exception e)
                        {
                            ErrorLog.WriteEntry("Changing TextList Name for a text list item's picture.", e, System.Diagnostics.EventLogEntryType.Warning);
                        }
                    }
                }
            }
        }

        public string Extension
        {
            get { return _extension; }
        }

        public string FolderName
        {
            get { return _folderName; }
            set
            {
                string oldFolderName = _folderName;
                _folderName = value;
                if (oldFolderName != null)
                {
                    foreach (FKTextInfo textInfo in _items)
                    {
                        try
                        {
                            textInfo.RenamePictureFolderLocation(oldFolderName, value); //Rename pictures associated with the textlist.
                        }
                        catch (Exception e)
                        {
                            ErrorLog.WriteEntry("Changing FolderName for a text list item's picture.", e, System.Diagnostics.EventLogEntryType.Warning);
                        }
                    }
                }
            }
        }

        public string LanguageInfo
        {
            get { return _languageInfo; }
            set
            {
                _languageInfo = value;
            }
        }

        //used when editing to copy everything from the original list
        public void CopyProperties(IFolderObject oldTextlist)
        {
            // Does nothing unless the argument is a TextList. Items are appended, not replacing
            // any already held, and each is a new FKTextInfo with its own gap array, so editing
            // the copy's gap flags leaves the original's untouched.
            TextList oldTextlistReal = oldTextlist as TextList;
            if (oldTextlistReal != null)
            {
                // Name and FolderName are set through their fields, bypassing the setters, so
                // copying renames no picture location.
                _name = oldTextlistReal.Name;
                _languageInfo = oldTextlistReal.LanguageInfo;

                foreach (ITextInfo text in oldTextlistReal.Items)
                {
                    FKTextInfo c = new FKTextInfo();
                    c.Text = text.Text;
                    c.Picture = text.Picture;
                    // One gap flag per character: a text "cat" gets three flags copied from the
                    // original, which must have at least that many.
                    c.IsGap = new bool[text.Text.Length];
                    for (int i = 0; i < text.Text.Length; i++)
                    {
                        c.IsGap[i] = text.IsGap[i];
                    }
                    _items.Add(c);
                }
                _folderName = oldTextlistReal.FolderName;
            }
        }

        #region Interfaces require. However, used by exercise.
        /// <summary>
        /// Part of the shared interface; on a text list it only logs a warning and changes nothing.
        /// </summary>
        public void SetActivityName(string activityName)
        {
            ErrorLog.WriteEntry("Attempting to assign an activity to a textlist", System.Diagnostics.EventLogEntryType.Warning);
            return;
        }

        public void SetTextListName(string textListName, string textListFolder)
        {
            ErrorLog.WriteEntry("Attempting to assign exercise properties to a textlist", System.Diagnostics.EventLogEntryType.Warning);
            return;
        }

        #endregion

        /// <summary>
        /// The file is a zip, and only its index.xml entry is read. A missing file throws
        /// FileNotFoundException; any later failure is logged, and items read before it stay in the
        /// list.
        /// </summary>
        public void ReadXmlFile(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException();
            }

            try
            {
                XmlDocument xmlDocIndex = ZipHelper.ReadXmlFromZip(filename, "index.xml");
                XmlNode rootNode = xmlDocIndex.SelectSingleNode("TextList");
                // A list without a Language entry is taken as "EN-GB", and the code is upper-cased
                // as it is read.
                _languageInfo = ReadXmlNodes.ReadValue("Language", rootNode, "EN-GB").ToUpper();

                foreach (XmlNode textInfoNode in xmlDocIndex.SelectNodes("/TextList/Items/TextInfo"))
                {
                    FKTextInfo textInfo = new FKTextInfo();
                    textInfo.Text = ReadXmlNodes.ReadValue("Text", textInfoNode, "");
                    string PictureName = ReadXmlNodes.ReadValue("PicName", textInfoNode, string.Empty);
                    if (!string.IsNullOrEmpty(PictureName))
                    {
                        // The picture is recorded as the zip path plus the entry name; an empty
                        // PicName leaves the item without a picture.
                        textInfo.SetPictureLocation(filename, PictureName);
                    }
                    // Without an IsGap entry no character is a gap, as the fallback is an
                    // all-false array as long as the text.
                    textInfo.IsGap = ReadXmlNodes.ReadValue("IsGap", textInfoNode, new bool[textInfo.Text.Length]);

                    _items.Add(textInfo);
                }
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Problem loading xml file: " + filename, e, System.Diagnostics.EventLogEntryType.Warning);
            }
            return;
        }

        /// <summary>
        /// The old file is deleted first because every part is then appended into the zip one by
        /// one; index.xml is added last. Pictures still read from that file are taken into memory
        /// before it is deleted.
        /// </summary>
        public void WriteXmlFile(string filename)
        {
            if (File.Exists(filename))
            {
                foreach (ITextInfo text in _items)
                    text.Picture = text.Picture;
                File.Delete(filename);
            }

            XmlDocument xmlDocIndex = new XmlDocument();

            XmlDeclaration xmlDeclaration = xmlDocIndex.CreateXmlDeclaration("1.0", "UTF-8", "no");
            xmlDocIndex.AppendChild(xmlDeclaration);

            XmlElement RootNodeTextListIndex = xmlDocIndex.CreateElement("TextList");
            xmlDocIndex.AppendChild(RootNodeTextListIndex);

            WriteXmlNodes.WriteValue(xmlDocIndex, RootNodeTextListIndex,"Language",_languageInfo);

            XmlElement ItemsNode = xmlDocIndex.CreateElement("Items");
            RootNodeTextListIndex.AppendChild(ItemsNode);

            foreach (ITextInfo item in _items)
            {
                XmlElement textInfoNode = xmlDocIndex.CreateElement("TextInfo");

                WriteXmlNodes.WriteValue(xmlDocIndex, textInfoNode, "Text", item.Text);
                // The getter hands out a new image each time, so it is read once and disposed.
                using (System.Drawing.Image picture = item.Picture)
                {
                    if (picture != null)
                    {
                        // A random name gives each picture its own zip entry: "x3k2f9ab.qwe"
                        // becomes "x3k2f9ab.jpg". An item without a picture gets no PicName
                        // element.
                        string picName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".jpg";
                        ZipHelper.AddToZip(picture, filename, picName);
                        WriteXmlNodes.WriteValue(xmlDocIndex, textInfoNode, "PicName", picName);
                    }
                }

                WriteXmlNodes.WriteValue(xmlDocIndex, textInfoNode, "IsGap", item.IsGap);
                
                ItemsNode.AppendChild(textInfoNode);
            }

            ZipHelper.AddToZip(xmlDocIndex, filename, "index.xml");

            return;
        }
    }
}
