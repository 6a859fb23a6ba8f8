using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FirstKeysCore.FolderManager
{
    /// <summary>
    /// Provides a container for Textlist objects. Maintains list of textlist objects in the directory.
    /// </summary>
    public class AFolder<T> : IEnumerable<T> where T : IFolderObject, new()
    {
        /// <summary>
        /// Event raised when contents of directory changes.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Name of the parent folder.
        /// </summary>
        private string _name;

        /// <summary>
        /// File extension of the contents of AFolder.
        /// </summary>
        private string _extension;

        /// <summary>
        /// File IO handle to folder.
        /// </summary>
        private DirectoryInfo _dirInfo;

        /// <summary>
        /// A List of the type of element the AFolder is managing i.e. TextList/TextPage.
        /// </summary>        
        private List<T> _items;

        /// <summary>
        /// The preview image file path.
        /// </summary>
        private string _imagePath = String.Empty;

        /// <summary>
        /// Name of the parent folder.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Indexer into textlist by name. Not case sensitive.
        /// </summary>
        /// <param name="name">Name of textlist.</param>
        /// <returns>TextList object.</returns>
        public T this[string name]
        {
            get
            {
                foreach (T item in _items)
                {
                    // Case-insensitive match, so "Home" and "home" find the same item; the first
                    // match in load order wins.
                    if (String.Compare(item.Name, name, true) == 0)
                        return item;
                }

                // A missing name throws rather than returning default(T), so callers must check
                // ContainsName first.
                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Get or set a new folder path.
        /// </summary>
        public string DirPath
        {
            get
            {
                // DirPath must be set before any file operation, since every method reads _dirInfo
                // and a null handle throws here.
                return _dirInfo.FullName;
            }
            set
            {
                _dirInfo = new DirectoryInfo(value);
            }
        }

        /// <summary>
        /// Get the path to the image for the parent folder.
        /// </summary>
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
        }

        /// <summary>
        /// Pass the event for changed folder up the chain.
        /// </summary>
        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Initialise.
        /// </summary>
        public AFolder()
        {
            _items = new List<T>();

            // A throwaway instance is built only to learn the file extension, which is why T needs
            // new().
            var instance = new T();

            _extension = instance.Extension;
        }

        /// <summary>
        /// Loads the folder files and returns a list of those with the correct extension.
        /// </summary>
        public void LoadFiles()
        {
            List<string> fileNames = GetFiles();

            Update(fileNames);
        }

        /// <summary>
        /// Returns a list of file names with the correct extension for this folder.
        /// Also determines if a preview image exists for this folder.
        /// </summary>
        /// <returns></returns>
        private List<string> GetFiles()
        {
            List<string> fileNames = new List<string>();
            // A missing directory yields an empty list instead of throwing, so an absent folder
            // simply loads with no items.
            if (_dirInfo.Exists)
            {
                FileInfo[] fileInfo = _dirInfo.GetFiles();

                foreach (FileInfo fi in fileInfo)
                {
                    // Ignore hidden files
                    if ((fi.Attributes & FileAttributes.Hidden) != 0)
                        continue;

                    // The extension match is case-sensitive, so a file saved with an upper-case
                    // extension is skipped.
                    if (fi.Extension == _extension)
                    {
                        fileNames.Add(fi.Name);
                    }
                    else if (fi.Name.ToLower() == "folder.png" ||
                                fi.Name.ToLower() == "folder.jpeg" ||
                                fi.Name.ToLower() == "folder.jpg")
                    {
                        // If several preview images exist, the last one enumerated wins; the path
                        // is never cleared, so it survives a reload even after the image is
                        // deleted.
                        _imagePath = fi.FullName;
                    }
                }
            }

            return fileNames;
        }

        /// <summary>
        /// Process a new list of filenames.
        /// </summary>
        /// <param name="filenames">List of filenames with their full paths.</param>
        internal void Update(List<string> filenames)
        {
            foreach (string fname in filenames)
            {
                FileInfo fi = new FileInfo(Path.Combine(_dirInfo.FullName, fname));
                // A listed file that has vanished aborts the whole update with
                // FileNotFoundException, while a file that fails to parse is only logged and
                // skipped.
                if (fi.Exists)
                {
                    try
                    {
                        var thing = new T();
                        thing.ReadXmlFile(fi.FullName);

                        // Remove the file extension            
                        thing.Name = fi.Name.Remove(fi.Name.Length - fi.Extension.Length);
                        thing.FolderName = fi.Directory.Name;
                        // Items are appended without a duplicate check, so calling LoadFiles twice
                        // lists every item twice.
                        _items.Add(thing);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.WriteEntry("Textlist failed to load: " + fi.FullName, ex, System.Diagnostics.EventLogEntryType.Warning);
                    }
                }
                else
                    throw new FileNotFoundException();
            }
        }

        /// <summary>
        /// Create a new AFolder item.
        /// </summary>
        public T CreateNew()
        {
            return new T();
        }

        /// <summary>
        /// Add a new item to the folder.
        /// </summary>
        /// <param name="newItem"></param>
        public void Add(T newItem)
        {
            // The name check runs before the write, so an existing file with the same name is
            // never overwritten through Add.
            if (!ContainsName(newItem.Name))
            {
                _items.Add(newItem);

                FileInfo fi = Util.FileOps.FilePath(_dirInfo.FullName, newItem.Name, _extension);

                newItem.WriteXmlFile(fi.FullName);

                OnChanged();
            }
            else
                throw new Exception("Textlist already exists");
        }

        /// <summary>
        /// Rename an existing item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="newName"></param>
        public void Rename(T item, string newName)
        {
            List<Exercises.Exercise> exercisesUsingTL = new List<Exercises.Exercise>();

            // Exercises are gathered before the rename, because the lookup matches on the old name
            // and folder.
            if (item is TextLists.TextList)
            {
                TextLists.TextList textList = item as TextLists.TextList;
                exercisesUsingTL = SyncExercises.GetExercisesUsingTextList(textList);
            }
            
            FileInfo oldFile = Util.FileOps.FilePath(_dirInfo.FullName, item.Name, _extension);
            FileInfo newFile = Util.FileOps.FilePath(_dirInfo.FullName, newName, _extension);

            // IsNameValid also rejects the current name, so renaming to a different case of the
            // same name fails too.
            if (IsNameValid(newName))
            {
                // The file moves before the in-memory name changes; if the move throws, the item
                // keeps its old name.
                oldFile.MoveTo(newFile.FullName);
                item.Name = newName;


                OnChanged();
            }
            else
                throw new Exception("File name not valid");

            // Sync exercises that use this textlist
            if ((exercisesUsingTL.Count > 0) && (item is TextLists.TextList))
            {
                SyncExercises.UpdateExercises(exercisesUsingTL, newName, item.FolderName);
            }
        }

        /// <summary>
        /// Remove an item from the folder.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(T item)
        {
            // Dependent exercises must be found before the item is removed, while its name and
            // folder still match theirs.
            List <Exercises.Exercise> exercisesUsingTL = new List<Exercises.Exercise>();
            if (item is TextLists.TextList)
            {
                TextLists.TextList textList = item as TextLists.TextList;
                exercisesUsingTL = SyncExercises.GetExercisesUsingTextList(textList);
            }

            _items.Remove(item);

            Util.FileOps.FilePath(_dirInfo.FullName, item.Name, item.Extension).Delete();

            OnChanged();
            
            // Sync exercises that use this textlist
            if ((exercisesUsingTL.Count > 0) && (item is TextLists.TextList))
            {
                // Empty name and folder clear the link in each exercise that used the deleted
                // list.
                SyncExercises.UpdateExercises(exercisesUsingTL, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Replace an item in AFolder with another one and serialise the new item's contents to disk.
        /// </summary>
        /// <param name="oldItem">Existing item to be replaced.</param>
        /// <param name="newItem">New item to replace the existing one.</param>
        /// <remarks>Changes are immediate and non-reversible. To edit an item, Duplicate() it, then make changes, then Replace().</remarks>
        /// <remarks>Equivalent names are required so that the new element retains the correct filename.</remarks>
        public void Replace(T oldItem, T newItem)
        {
            // The file path comes from the name, so a different name would write a second file and
            // leave the old one behind.
            if (oldItem.Name != newItem.Name)
                // Shouldn't need this, but just in case...
                throw new InvalidOperationException("Items must have the same name.");

            // Passing the same object for both, as UpdateExercises does, removes then re-adds it,
            // moving it to the end of the list.
            _items.Remove(oldItem);

            // The old file is deleted before the new one is written; a failed write leaves no file
            // on disk for this item.
            Util.FileOps.FilePath(_dirInfo.FullName, oldItem.Name, oldItem.Extension).Delete();

            _items.Add(newItem);

            FileInfo fi = Util.FileOps.FilePath(_dirInfo.FullName, newItem.Name, newItem.Extension);
            newItem.WriteXmlFile(fi.FullName);

            OnChanged();
        }

        /// <summary>
        /// Make a copy of an existing item.
        /// </summary>
        /// <param name="item">Item to copy.</param>
        /// <returns></returns>
        public T Duplicate(T item)
        {
            var duplicate = new T();
            // The copy has its own identity, so it can be edited and then passed to Replace
            // without touching the original.
            duplicate.CopyProperties(item);

            return duplicate;
        }

        /// <summary>
        /// Move an existing item to a new folder.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="folder"></param>
        public void Move(T item, AFolder<T> folder)
        {
            // A name already in the target is refused before anything is removed or deleted here.
            if (folder.ContainsName(item.Name))
                throw new Exception("Textlist already exists");

            List<Exercises.Exercise> exercisesUsingTL = new List<Exercises.Exercise>();
            if (item is TextLists.TextList)
            {
                TextLists.TextList textList = item as TextLists.TextList;
                exercisesUsingTL = SyncExercises.GetExercisesUsingTextList(textList);
                // Pictures are read lazily from the file, so they are taken into memory before
                // the file is deleted below.
                foreach (TextLists.ITextInfo text in textList.Items)
                    text.Picture = text.Picture;
            }

            // Remove from the old storage
            _items.Remove(item);

            // The file is deleted before the target Add runs; the name was checked free above.
            Util.FileOps.FilePath(_dirInfo.FullName, item.Name, item.Extension).Delete();

            OnChanged();

            // Store in the new location
            item.FolderName = folder.Name;
            folder.Add(item);

            int position = FKCManager.GetInstance().FolderList[FolderList.FirstKeysFolderIds.TextListsRootFolder].Length;

            // The result of Remove is discarded, so this line changes nothing.
            folder.DirPath.Remove(0,position);

            // Sync exercises that use this textlist
            if ((exercisesUsingTL.Count > 0) && (item is TextLists.TextList))
            {
                // Only need to update the directory since the name hasn't changed
                SyncExercises.UpdateExercises(exercisesUsingTL, item.Name, folder.Name);
            }
        }

        /// <summary>
        /// Returns whether the specified textlist name exists in this folder already, not case sensitive.
        /// </summary>
        /// <param name="textlistName"></param>
        /// <returns></returns>
        public bool ContainsName(string textlistName)
        {
            foreach (T item in _items)
            {
                if (String.Compare(item.Name, textlistName, true) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns whether the specified file name is valid for this folder. All things considered!
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool IsNameValid(string fileName)
        {
            if (!Util.FileOps.IsNameValid(fileName))
                return false;

            // Valid means syntactically acceptable and not already used here, ignoring case.
            return (!ContainsName(fileName));
        }
        
        /// <summary>
        /// Update the exercises with a new Activity object.
        /// </summary>
        /// <param name="exercises"></param>
        /// <param name="activityName"></param>
        public void UpdateExercises(List<T> exercises, string activityName)
        {
            // The check holds only when T is Exercise; for any other item type this method does
            // nothing.
            if (exercises is List<Exercises.Exercise>)
            {
                foreach (T ex in exercises)
                {
                    ex.SetActivityName(activityName);

                    // Update the exercise in the Keys Root folder (where we found the instance)                
                    Replace(ex, ex);
                }

                // Replace already raised Changed for each exercise; this raises it once more for
                // the whole batch.
                OnChanged();
            }
        }

        /// <summary>
        /// Update the exercises with a new TextList.
        /// </summary>
        /// <param name="exercises"></param>
        /// <param name="textListName"></param>
        /// <param name="textListFolder"></param>
        public void UpdateExercises(List<T> exercises, string textListName, string textListFolder)
        {
            // Does nothing unless T is Exercise, since only exercises carry a text list link.
            if (exercises is List<Exercises.Exercise>)
            {
                foreach (T ex in exercises)
                {
                    ex.SetTextListName(textListName, textListFolder);

                    // Update the exercise in the Keys Root folder (where we found the instance)                
                    Replace(ex, ex);                    
                }

                OnChanged();
            }
        }

        #region IEnumerable<T> Members

        /// <summary>
        /// Implements IEnumerable
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Implement IEnumerable
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
