using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using FirstKeysCore.FolderManager;
using System.Diagnostics;
using FirstKeysCore.Util;

namespace FirstKeysCore.Activities
{
    /// <summary>
    ///     Manages all Activity objects.
    /// </summary>
    internal class ActivityList : IActivityList
    {
        /// <summary>Collection of items.</summary>
        private List<IActivity> _items = new List<IActivity>();

        /// <summary>Path for where activities are stored.</summary>
        private string _activityFolder;

        /// <summary>
        ///     Return the activity identified by the given name.
        /// </summary>
        /// <exception cref="KeyNotFoundException">
        ///     Throws exception if activity not found.
        /// </exception>
        public IActivity this[string name]
        {
            get
            {
                foreach (IActivity a in _items)
                {
                    // Names match ignoring case, so "home row" finds "Home Row".
                    if (String.Compare(a.Name, name, true) == 0)
                        return a;
                }

                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        ///     Event occurs when the collection of activities changes.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        ///     Invoke when change occurs.
        /// </summary>
        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, new EventArgs());
        }

        /// <summary>
        ///     Read all the activity files from the given folder.
        /// </summary>
        /// <param name="activityFolder">
        ///     Folder to get files from.
        /// </param>
        public void LoadActivities(string activityFolder)
        {
            _activityFolder = activityFolder;

            DirectoryInfo di = new DirectoryInfo(_activityFolder);
            FileInfo[] files = di.GetFiles("*.xml");
            // Items already in the list are kept, and no Changed event is raised while loading.
            foreach (FileInfo fi in files)
            {
                IActivity a;
                try
                {
                    a = Activity.ReadXmlFile(fi.FullName);
                    // The name comes from the file name, not the XML: "Home Row.xml" becomes "Home
                    // Row".
                    a.Name = fi.Name.Remove(fi.Name.Length - 4, 4); // remove the .xml file extension
                    _items.Add(a);
                }
                catch (Exception ex) 
                {
                    ErrorLog.WriteEntry("Problem loading xml file: " + fi.FullName, ex,
                        EventLogEntryType.Warning);
                }
            }
        }

        /// <summary>
        ///     Create a new activity instance.
        /// </summary>
        public IActivity CreateNew()
        {
            return new Activity();
        }

        /// <summary>
        ///     Add an activity to the collection.
        /// </summary>
        public void Add(IActivity activity)
        {
            // The check ignores case, so "Drill" is refused when "drill" exists.
            if (ContainsName(activity.Name))
                throw new Exception("Activity already exists");

            _items.Add(activity);

            FileInfo fi = FileOps.FilePath(_activityFolder, activity.Name, ".xml");
            Activity.WriteXmlFile(activity, fi.FullName);

            OnChanged();
        }

        /// <summary>
        ///     Remove the activity from the collection.
        /// </summary>
        public void Remove(IActivity activity)
        {
            // Exercises are collected first, while the activity is still listed and its file still
            // exists.
            List<Exercises.Exercise> exercises = SyncExercises.GetExercisesUsingActivity(activity);

            // delete file
            FileInfo fi = FileOps.FilePath(_activityFolder, activity.Name, ".xml");
            fi.Delete();

            _items.Remove(activity);
            // Changed is raised before the exercises are cleared to an empty name.
            OnChanged();

            // update exercises to null
            if (exercises.Count > 0)
                SyncExercises.UpdateExercises(exercises, string.Empty);
        }

        /// <summary>
        ///     Replace the old activity with the new one.
        /// </summary>
        /// <remarks>
        ///     The old and new Activities must have the same Name.
        /// </remarks>
        public void Replace(IActivity oldActivity, IActivity newActivity)
        {
            List<Exercises.Exercise> exercises = SyncExercises.GetExercisesUsingActivity(oldActivity);

            // This comparison is case-sensitive, unlike ContainsName.
            if (oldActivity.Name != newActivity.Name)
                throw new InvalidOperationException("Activities must have the same name.");

            // delete file
            FileInfo fi = FileOps.FilePath(_activityFolder, oldActivity.Name, ".xml");
            fi.Delete();

            _items.Remove(oldActivity);
            // The new activity goes to the end of the list, so its position changes.
            _items.Add(newActivity);

            FileInfo fi2 = FileOps.FilePath(_activityFolder, newActivity.Name, ".xml");
            Activity.WriteXmlFile(newActivity, fi2.FullName);

            // update all exercises using this activity
            if (exercises.Count > 0)
                SyncExercises.UpdateExercises(exercises, newActivity.Name);

            // Here Changed is raised only after the exercises are updated.
            OnChanged();
        }

        /// <summary>
        ///     Rename activity and update file on disk.
        /// </summary>
        public void Rename(IActivity activity, string newName)
        {
            List<Exercises.Exercise> exercises = SyncExercises.GetExercisesUsingActivity(activity);

            FileInfo fi = FileOps.FilePath(_activityFolder, activity.Name, ".xml");
            FileInfo fiNew = FileOps.FilePath(_activityFolder, newName, ".xml");
            // IsNameValid rejects any listed name, including this activity's own, so changing only
            // the case ("drill" to "Drill") throws.
            if (IsNameValid(newName)) 
            {
                fi.MoveTo(fiNew.FullName);
                // The name changes only after the file move succeeds, so a failed move leaves the
                // name untouched.
                activity.Name = newName;
                OnChanged();
            }
            else
                throw new Exception("File name not valid");

            // update all exercise to use new name
            if (exercises.Count > 0)
                SyncExercises.UpdateExercises(exercises, newName);
        }

        /// <summary>
        ///     Returns a new activity with the same contents.
        /// </summary>
        public IActivity Duplicate(IActivity activity)
        {
            // The copy is neither added to the list nor written to disk; the caller gives it a
            // unique name and calls Add.
            IActivity newActivity = new Activity(activity);

            return newActivity;         
        }

        /// <summary>
        ///     Returns true if the activity name already exists.
        /// </summary>
        public bool ContainsName(string activityName)
        {
            foreach (IActivity a in _items)
            {
                if (String.Compare(a.Name, activityName, true) == 0)
                    return true;
            }
            
            return false;
        }

        /// <summary>
        ///     Returns true if activity name is valid to use when saving to the file system. 
        /// </summary>
        public bool IsNameValid(string activityName)
        {
            if (!FileOps.IsNameValid(activityName))
                return false;

            return !ContainsName(activityName); // must be unique as well
        }

        #region IEnumerable implementation

        public IEnumerator<IActivity> GetEnumerator()
        {
            // This is the list's own enumerator, so calling Add, Remove or Replace while
            // enumerating throws.
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
