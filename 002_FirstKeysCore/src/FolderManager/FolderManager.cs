using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace FirstKeysCore.FolderManager
{
  public class FolderManager<T> : IEnumerable<AFolder<T>> where T : IFolderObject, new()
  {
    #region private members

    private List<AFolder<T>> _subfolders = new List<AFolder<T>>();
    private string _name;
    private DirectoryInfo _dirInfo;

    #endregion

    #region public properties

    /// <summary>Get the AFolder folder by the specified directory name</summary>
    /// <param name="name">directory name</param>
    /// <returns>if found the specified AFolder item is returned; otherwise KeyNotFoundException is thrown</returns>
    public AFolder<T> this[string name]
    {
      get
      {
        // The match ignores case and returns the first folder found.
        foreach (AFolder<T> folder in _subfolders)
          if (String.Compare(folder.Name, name, true) == 0)
            return folder;
        throw new KeyNotFoundException();
      }
    }

    /// <summary>Gets the name of the current folder</summary>
    public string Name { get { return _name; } set { _name = value; } }

    #endregion

    #region events

    /// <summary>The folder name changed</summary>
    /// <param name="folderName">the new folder name value</param>
    private void OnChanged(string folderName)
    {
      if (Changed != null)
        Changed(this, new FolderEventArgs(folderName));
    }

    /// <summary>This event is fired when the folder list changes</summary>
    public event EventHandler<FolderEventArgs> Changed;

    #endregion

    #region public methods

    /// <summary>Sets folder object properties</summary>
    /// <param name="folderName">folder name</param>
    public void SetProperties(string folderName)
    {
      _dirInfo = new DirectoryInfo(folderName);
      // This is the last path segment, so "C:\Content\Lists" gives "Lists".
      _name = _dirInfo.Name;
    }

    /// <summary>Load subfolder content</summary>
    public void LoadFolders()
    {
      // Needs SetProperties to be called first. If the directory is missing, the list is left
      // unchanged.
      if (_dirInfo.Exists)
      {
        var subfolders = _dirInfo.GetDirectories();
        AFolder<T> folder;
        foreach (var sf in subfolders)
        {
          if ((sf.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
          {
            folder = new AFolder<T>();
            folder.DirPath = sf.FullName;
            folder.Name = sf.Name;
            // Entries are appended to the existing list, and hidden subdirectories are skipped.
            _subfolders.Add(folder);
          }
        }
      }
    }

    /// <summary>Adds the specified name to the FolderManager subfolders list</summary>
    /// <param name="newName">new name to add</param>
    /// <exception cref="Exception">Raised if directory already exist</exception>
    public void CreateNew(string newName)
    {
      var path = Path.Combine(_dirInfo.FullName, newName);
      var dirInfo = new DirectoryInfo(path);
      if (IsNameValid(newName))
      {
        // The directory is created on disk before the folder enters the list or the event fires.
        dirInfo.Create();
        AFolder<T> folder = new AFolder<T>();
        folder.Name = newName;
        folder.DirPath = dirInfo.FullName;
        _subfolders.Add(folder);
        OnChanged(newName);
      }
      else
        throw new Exception("Directory already exists: " + path);
    }

    /// <summary>Renames the specified folder</summary>
    /// <param name="folder">folder object to change name</param>
    /// <param name="newName">the new folder name value</param>
    /// <exception cref="Exception">Raised if the new name is not valid</exception>
    public void Rename(AFolder<T> folder, string newName)
    {
      string oldName = folder.Name;
      // Exercises are collected before the folder is renamed. For folders that do not hold text
      // lists this stays empty, so no exercises are updated.
      Dictionary<TextLists.TextList, List<Exercises.Exercise>> folderExercises = new Dictionary<TextLists.TextList, List<Exercises.Exercise>>();
      // we only use this method with textlists folders
      if(folder is AFolder<TextLists.TextList>)
      {
        AFolder<TextLists.TextList> textListFolder = folder as AFolder<TextLists.TextList>;
        List<Exercises.Exercise> exercises;
        foreach(TextLists.TextList textList in textListFolder)
        {
          exercises = SyncExercises.GetExercisesUsingTextList(textList);
          folderExercises.Add(textList, exercises);
        }
      }      
      // A change of case only skips IsNameValid, which compares ignoring case and would match this
      // folder itself. Only the stored name changes here and the directory is not moved.
      if (newName.ToLower() == folder.Name.ToLower())
      {
        folder.Name = newName;
        // Listeners get two events, the old name first and then the new one.
        this.OnChanged(oldName);
        this.OnChanged(newName);
      }
      else if (IsNameValid(newName))
      {
        // folder physical name change
          var dirInfo = new DirectoryInfo(Path.Combine(_dirInfo.FullName, folder.Name));
          // Runs before folder.Name is reassigned, because the source path above is built from the
          // old name.
          dirInfo.MoveTo(Path.Combine(_dirInfo.FullName, newName));
          folder.Name = newName;
          folder.DirPath = Path.Combine(_dirInfo.FullName, newName);
          // update physical models
          foreach (T obj in folder)
            obj.FolderName = newName;
          this.OnChanged(oldName);
          this.OnChanged(newName);
      }
      else
        throw new Exception("File name not valid");
      // update exercises
      if (folderExercises.Count > 0 && folder is AFolder<TextLists.TextList>)
      {
        foreach (KeyValuePair<TextLists.TextList, List<Exercises.Exercise>> pair in folderExercises)
        {
          // Each exercise set gets its text list's name and the new folder name.
          SyncExercises.UpdateExercises(pair.Value, pair.Key.Name, newName);
        }
      }
    }

    /// <summary>Removes the specified folder</summary>
    /// <param name="folder">folder object to remove</param>
    public void Remove(AFolder<T> folder)
    {
      List<Exercises.Exercise> exercises = new List<Exercises.Exercise>();
      // we only use this method with textlists folders
      if (folder is AFolder<TextLists.TextList>)
      {
        AFolder<TextLists.TextList> textListFolder = folder as AFolder<TextLists.TextList>;
        List<Exercises.Exercise> texts;
        foreach (TextLists.TextList textList in textListFolder)
        {
          // get the exercises using the TextList previous to removing it
          texts = SyncExercises.GetExercisesUsingTextList(textList);
          foreach (Exercises.Exercise exercise in texts)
            exercises.Add(exercise);
        }
      }
      // A folder not in the list deletes nothing on disk, but its exercises are still updated
      // below.
      if (_subfolders.Contains(folder))
      {
        _subfolders.Remove(folder);
        // physical folder removal
          var dirInfo = new DirectoryInfo(Path.Combine(_dirInfo.FullName, folder.Name));
          // The delete is recursive, so every file in the folder is removed with it.
          dirInfo.Delete(true);
          this.OnChanged(folder.Name);        
      }
      if (exercises.Count > 0 && folder is AFolder<TextLists.TextList>)
      {
        // Empty strings are passed for both names when the folder has been removed.
        SyncExercises.UpdateExercises(exercises, string.Empty, string.Empty);
      }
    }

    /// <summary>Checks the name.</summary>
    /// <param name="folderName">Name of the folder.</param>
    public bool ContainsName(string folderName)
    {
      foreach (var folder in _subfolders)
        if (String.Compare(folder.Name, folderName, true) == 0)
          return true;
      return false;
    }

    /// <summary>
    /// Validates object name and checks if name already exists
    /// </summary>
    public bool IsNameValid(string folderName)
    {
      if (!Util.FileOps.IsNameValid(folderName))
        return false;
      // The name must pass the format check and must not match an existing folder, ignoring case.
      return !ContainsName(folderName);
    }

    /// <summary>IEnumerable generic interface implementation. Returns the iterator for the list</summary>
    /// <returns>The list generator object</returns>
    public IEnumerator<AFolder<T>> GetEnumerator()
    {
      return _subfolders.GetEnumerator();
    }

    /// <summary>IEnumerable interface implementation. Returns the iterator for the list</summary>
    /// <returns>The list generator object</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return _subfolders.GetEnumerator();
    }

    #endregion
  }
}
