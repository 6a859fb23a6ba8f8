/*
 * Resolves one filesystem path for each value of the core folder-id enum and caches the results
 * for lookup by indexer. The constructor walks the enum. For each value it picks a manifest
 * identifier and a placeholder default, asks the bridge linker for the manifest entry, and expands
 * a leading $(...) placeholder. It creates the directory if it is missing, and if that path cannot
 * be used it falls back to the expanded default. All resolution happens once, during construction,
 * and later lookups read the dictionary. Failures are logged and stored as an empty string rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using SymbolFinder;

namespace FirstKeysGui.FolderList
{
    internal class FolderList : FirstKeysCore.FolderList.IFolderList
    {
        private const string registryPath = @"SOFTWARE\Alvenia\Communicate\DirectoryManifest";
        private const string defaultManifestPath = @"C:\Program Files\Alvenia\Common Files\bin\directories.xml";

        /// <summary>
        /// Source of manifest entries, queried once per folder identifier while the constructor
        /// runs.
        /// </summary>
        private IAlveniaBridgeLinker _bridgeLinker;
        /// <summary>
        /// Filled only by the constructor, with one entry per enum value. A folder that could not
        /// be resolved still gets an entry, holding string.Empty.
        /// </summary>
        private Dictionary<FirstKeysCore.FolderList.FirstKeysFolderIds, string> _folders = new Dictionary<FirstKeysCore.FolderList.FirstKeysFolderIds, string>();

        /// <summary>
        /// Construction does filesystem work: it can create directories and writes a log entry for
        /// each folder located.
        /// </summary>
        public FolderList(IAlveniaBridgeLinker bridgeLinker)
        {
            // Must be assigned before the loop, because GetFolderPath(string, string) reads
            // _bridgeLinker for every folder.
            _bridgeLinker = bridgeLinker;

            foreach (FirstKeysCore.FolderList.FirstKeysFolderIds folderId in Enum.GetValues(typeof(FirstKeysCore.FolderList.FirstKeysFolderIds)))
            {
                // Returns string.Empty when neither the manifest path nor the default could be
                // found or created. That empty value is still stored, so the indexer returns it
                // and CheckAllFoldersExist reports it.
                string folderPath = GetFolderPath(folderId);
                _folders.Add(folderId, folderPath);
                FirstKeysCore.ErrorLog.WriteEntry("Located folder '" + Enum.GetName(typeof(FirstKeysCore.FolderList.FirstKeysFolderIds), folderId) + "' at '" + folderPath + "'.", EventLogEntryType.Information);
            }
        }

        /// <summary>
        /// Maps a folder id to the identifier looked up in the manifest and to a default path
        /// template. That template starts with a placeholder, which ReplaceSpecialFolders expands
        /// later.
        /// </summary>
        private string GetFolderPath(FirstKeysCore.FolderList.FirstKeysFolderIds folderId)
        {
            string folderIdentifier;
            string defaultValue;

            switch (folderId)
            {
                case FirstKeysCore.FolderList.FirstKeysFolderIds.ActivitiesFolder:
                    folderIdentifier = "Activities";
                    defaultValue = "$(SharedDocuments)/Alvenia/First Keys 3/Activities/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.CertificateSounds:
                    folderIdentifier = "CertificateSounds";
                    defaultValue = "$(SharedApplicationData)/Alvenia/First Keys 3/Certificate Sounds/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.ExercisesRootFolder:
                    folderIdentifier = "Exercises";
                    defaultValue = "$(SharedDocuments)/Alvenia/First Keys 3/Exercises/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.UsersFolder:
                    folderIdentifier = "UserReports";
                    defaultValue = "$(UserData)/Alvenia/First Keys 3/Users/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.TextListsRootFolder:
                    folderIdentifier = "TextLists";
                    defaultValue = "$(SharedDocuments)/Alvenia/First Keys 3/Text Lists/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.HelpFolder:
                    folderIdentifier = "HelpFilesRoot";
                    defaultValue = "$(SharedDocuments)/Alvenia/First Keys 3/Help/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.ErrorFolder:
                    folderIdentifier = "ErrorLogs";
                    // Unlike most of the other defaults, this template has no "Alvenia" segment
                    // after the placeholder.
                    defaultValue = "$(UserData)/First Keys 3/Error Logs/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.ApplicationLocaleFolder:
                    folderIdentifier = "ApplicationLocale";
                    defaultValue = "$(SharedApplicationData)/Alvenia/First Keys 3/Application Locale/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.ExerciseLocaleFolder:
                    folderIdentifier = "ExerciseLocale";
                    defaultValue = "$(SharedApplicationData)/Alvenia/First Keys 3/Exercise Locale/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.AvatarsFolder:
                    folderIdentifier = "Avatars";
                    defaultValue = "$(SharedApplicationData)/Alvenia/First Keys 3/Avatars/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.UserAvatarsFolder:
                    folderIdentifier = "UserAvatars";
                    defaultValue = "$(UserDocuments)/Alvenia/First Keys 3/Avatars/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.SharedPictures:
                    folderIdentifier = "SharedPictures";
                    defaultValue = "$(SharedDocuments)/My Pictures/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.AlveniaPictures:
                    folderIdentifier = "AlveniaPictures";
                    defaultValue = "$(ProgramFiles)/Alvenia/Alvenia Pictures/";
                    break;
                case FirstKeysCore.FolderList.FirstKeysFolderIds.UserPictures:
                    folderIdentifier = "UserPictures";
                    defaultValue = "$(UserPictures)";
                    break;
                // Reached for an enum value with no case above. The manifest is not consulted, and
                // the empty result is stored by the constructor.
                default:
                    FirstKeysCore.ErrorLog.WriteEntry("Unable to retrieve First Keys Folder, unknown value for FirstKeysFolderId.", EventLogEntryType.Warning);
                    return string.Empty;
            }

            return GetFolderPath(folderIdentifier, defaultValue);
        }

        /// <summary>
        /// Tries candidates in order. First the manifest entry, or the default if the entry is
        /// null, is expanded and used if it exists. If not, it is created and checked again. If
        /// that still fails, the expanded default is tried the same way, and string.Empty is
        /// returned as a last resort. Example: for "Activities" with no manifest entry,
        /// "$(SharedDocuments)/Alvenia/First Keys 3/Activities/" becomes the common documents
        /// folder followed by "/Alvenia/First Keys 3/Activities/", and the directory is created if
        /// absent.
        /// </summary>
        private string GetFolderPath(string folderIdentifier, string defaultIfMissing)
        {
            // Starts from the raw, unexpanded template, so if the bridge call throws,
            // folderLocation still holds something usable. The expansion below at the creation
            // step turns it into a real path.
            string folderLocation = defaultIfMissing;
            try
            {
                string manifestEntry = _bridgeLinker.GetFolderPath(folderIdentifier);

                // A null entry means the manifest has no entry for this identifier. It is the only
                // case that selects the default here, whereas an exception is logged by the catch
                // below.
                if (manifestEntry != null)
                {
                    folderLocation = ReplaceSpecialFolders(manifestEntry);
                }
                else
                {
                    FirstKeysCore.ErrorLog.WriteEntry("No entry found for : " + folderIdentifier, EventLogEntryType.Warning);
                    folderLocation = ReplaceSpecialFolders(defaultIfMissing);
                }
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Exception occured when reading manifest file.", ex, EventLogEntryType.Warning);
            }

            try
            {
                if (Directory.Exists(folderLocation))
                {
                    return folderLocation;
                }
                else
                {
                    try
                    {
                        // Expands again to cover the case where the manifest lookup threw and
                        // folderLocation is still a raw template. A path that does not start with
                        // "$(" comes back unchanged, so an already expanded path is unaffected.
                        folderLocation = ReplaceSpecialFolders(folderLocation);
                        FirstKeysCore.ErrorLog.WriteEntry("Creating folder '" + folderIdentifier + "' at '" + folderLocation + "'.", EventLogEntryType.Information);
                        Directory.CreateDirectory(folderLocation);
                    }
                    catch (Exception ex)
                    {
                        FirstKeysCore.ErrorLog.WriteEntry("Failed to create folder: " + folderIdentifier, ex, EventLogEntryType.Warning);
                    }

                    // Checked again rather than trusting the try block, because CreateDirectory
                    // may have failed and only been logged.
                    if (Directory.Exists(folderLocation))
                    {
                        return folderLocation;
                    }
                }
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Exception occured locating folder.", ex, EventLogEntryType.Warning);
            }

            // Reached when the first candidate neither existed nor could be created, or when
            // checking it threw. The default is retried even if it was already the first
            // candidate.
            FirstKeysCore.ErrorLog.WriteEntry("Using default value for First Keys Folder " + folderIdentifier + ".", EventLogEntryType.Warning);
            folderLocation = ReplaceSpecialFolders(defaultIfMissing);
            try
            {
                if (Directory.Exists(folderLocation))
                {
                    return folderLocation;
                }
                else
                {
                    try
                    {
                        FirstKeysCore.ErrorLog.WriteEntry("Creating default folder '" + folderIdentifier + "' at '" + folderLocation + "'.", EventLogEntryType.Information);
                        Directory.CreateDirectory(folderLocation);
                    }
                    catch (Exception ex)
                    {
                        // If running on a lab machine then the Directory.CreateDirectory command above will return an exception.
                        // Users profile does not appear to be accessible at this stage.
                        FirstKeysCore.ErrorLog.WriteEntry("Failed to create default folder: " + folderIdentifier, ex, EventLogEntryType.Warning);
                    }


                    // Determine whether the previous attempt created the folder, if so then don't "FirstKeysCore.ErrorLog.WriteEntry" below.
                    if (Directory.Exists(folderLocation))
                    {
                        return folderLocation;
                    }


                    FirstKeysCore.ErrorLog.WriteEntry("Failed to locate folder " + folderIdentifier, EventLogEntryType.Warning);
                    FirstKeysCore.ErrorLog.WriteEntry("First Keys cannot locate all the folders required to start.", EventLogEntryType.Error);
                    // string.Empty is the failure value. It ends up in _folders and is what the
                    // indexer hands back for this folder.
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Exception occured locating folder.", ex, EventLogEntryType.Warning);
                return string.Empty;
            }
        }

        /// <summary>
        /// Only a placeholder at the very start of the path is recognised, and the tokens are
        /// tested in a fixed order. string.Replace replaces every occurrence of the matched token,
        /// not just the leading one. Example: "$(UserData)/First Keys 3/Error Logs/" becomes the
        /// ApplicationData special folder followed by "/First Keys 3/Error Logs/". An unrecognised
        /// placeholder is logged and returned as is. A null path throws on StartsWith.
        /// </summary>
        private string ReplaceSpecialFolders(string path)
        {
            // Paths with no placeholder, such as manifest entries that are already absolute, pass
            // through untouched.
            if (!path.StartsWith("$("))
            {
                return path;
            }

            if (path.StartsWith("$(SharedDocuments)"))
            {
                return path.Replace("$(SharedDocuments)", Utils.GetSharedDocsFolder.GetCommonDocumentsFolder());
            }

            if (path.StartsWith("$(UserData)"))
            {
                return path.Replace("$(UserData)", System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData));
            }

            if (path.StartsWith("$(SharedApplicationData)"))
            {
                return path.Replace("$(SharedApplicationData)", System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));
            }

            if (path.StartsWith("$(UserDocuments)"))
            {
                return path.Replace("$(UserDocuments)", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }

            if (path.StartsWith("$(UserPictures)"))
            {
                return path.Replace("$(UserPictures)", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            }

            if (path.StartsWith("$(SharedPictures)"))
            {
                return path.Replace("$(SharedPictures)", Utils.GetSharedDocsFolder.GetCommonPicturesFolder());
            }

            if (path.StartsWith("$(ProgramFiles)"))
            {
                return path.Replace("$(ProgramFiles)", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            }

            if (path.StartsWith("$(SharedDesktop)"))
            {
                return path.Replace("$(SharedDesktop)", Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
            }

            FirstKeysCore.ErrorLog.WriteEntry("Unknown placeholder in folder path: " + path, EventLogEntryType.Warning);

            return path;
        }

        /// <summary>
        /// Returns true only for the three per-user placeholders: UserData, UserDocuments and
        /// UserPictures. It works on unexpanded templates, because an expanded path no longer
        /// starts with a token.
        /// </summary>
        private bool IsUserSpecificFolder(string path)
        {
            if (path.StartsWith("$(UserData)"))
            {
                return true;
            }

            if (path.StartsWith("$(UserDocuments)"))
            {
                return true;
            }

            if (path.StartsWith("$(UserPictures)"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the path cached at construction. An id not in the dictionary is logged and gives
        /// string.Empty, and a cached entry may itself be string.Empty.
        /// </summary>
        public string this[FirstKeysCore.FolderList.FirstKeysFolderIds folderId]
        {
            get
            {
                if (_folders.ContainsKey(folderId))
                {
                    return _folders[folderId];
                }

                FirstKeysCore.ErrorLog.WriteEntry("Attempted to retrieve unknown folder from First Keys folder list.", EventLogEntryType.Warning);
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks each cached path on disk at call time, so a folder removed after construction is
        /// reported too. The loop does not stop at the first miss: it logs every missing or empty
        /// folder and returns false if any was found.
        /// </summary>
        public bool CheckAllFoldersExist()
        {
            bool retVal = true;

            foreach (FirstKeysCore.FolderList.FirstKeysFolderIds folderId in Enum.GetValues(typeof(FirstKeysCore.FolderList.FirstKeysFolderIds)))
            {
                string folderPath = this[folderId];
                if ((string.IsNullOrEmpty(folderPath)) || (!Directory.Exists(folderPath)))
                {
                    FirstKeysCore.ErrorLog.WriteEntry("First Keys could not locate the folder '" + Enum.GetName(typeof(FirstKeysCore.FolderList.FirstKeysFolderIds), folderId) + "' in location '" + folderPath + "'.", EventLogEntryType.Warning);
                    retVal = false;
                }
            }

            return retVal;
        }
    }
}
