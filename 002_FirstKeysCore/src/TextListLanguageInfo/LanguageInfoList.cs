/*
 * Holds the loaded language infos and looks them up by name. LoadAll loads each subfolder of a
 * root folder that contains info.xml through LanguageInfo.LoadInfo, and keeps a language only when
 * it has both keyboard layouts and translations. The indexer finds a language by name ignoring
 * case, and GetDefaultLang gives the next name to fall back to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace FirstKeysCore.TextListLanguageInfo
{
    public class LanguageInfoList : IEnumerable<LanguageInfo>
    {
        private List<LanguageInfo> _list = new List<LanguageInfo>();

        /// <summary>
        /// Linear search comparing lower-cased names; an unknown name throws KeyNotFoundException
        /// instead of returning null.
        /// </summary>
        public LanguageInfo this[string name]
        {
            get
            {
                foreach (LanguageInfo info in _list)
                {
                    if (info.Name.ToLower() == name.ToLower())
                        return info;
                }

                throw new KeyNotFoundException();
            }
        }

        public LanguageInfoList LoadAll(string directoryPath)
        {
            DirectoryInfo dirRoot = new DirectoryInfo(directoryPath);
            foreach (DirectoryInfo dir in dirRoot.GetDirectories())
            {
                if (File.Exists(Path.Combine(dir.FullName, "info.xml")))
                {
                    // LoadInfo returns null when the folder has gone, and that language is skipped.
                    LanguageInfo languageInfo = LanguageInfo.LoadInfo(dir.FullName, dir.Name);
                    if (languageInfo != null && languageInfo.Keyboards != null && languageInfo.Translations != null)
                    {
                        _list.Add(languageInfo);
                    }
                    // This entry is written for every folder with info.xml, including those
                    // dropped by the check above.
                    ErrorLog.WriteEntry("Entered a new language info: " + dir.Name, System.Diagnostics.EventLogEntryType.Information);
                }
            }
            return this;
        }

        /// <summary>
        /// Gives the fallback for a locale: "EN-GB" gives "EN", "EN" gives "DEFAULT", and "DEFAULT"
        /// gives null, which ends the chain. Only the part before the first '-' is kept, so
        /// "ZH-HANT-TW" gives "ZH".
        /// </summary>
        public string GetDefaultLang(string localeId)
        {
            string defaultLang = null;

            if (localeId.Contains("-"))
            {
                defaultLang = localeId.Substring(0, localeId.IndexOf('-'));
            }
            else if (localeId != "DEFAULT")
            {
                defaultLang = "DEFAULT";
            }
            return defaultLang;
        }

        #region IEnumerable<LanguageInfo> Members

        public IEnumerator<LanguageInfo> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

    }
}
