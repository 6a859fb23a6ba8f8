/*
 * Builds one shared core object that loads all of the program's data at start-up and then hands
 * out running exercises. The private constructor reads the text lists, activities, exercises,
 * users, avatars and language infos in that order, each from a folder looked up in the given
 * folder list. The loaded collections are then exposed through read-only properties. GetInstance
 * creates that object on its first call and returns it afterwards, and StartExercise wraps an
 * exercise and a user in a new running exercise. A small event-argument class carrying a user name
 * sits beside it.
 */
using System;
using FirstKeysCore.FolderManager;
using FirstKeysCore.Exercises;
using FirstKeysCore.Avatars;
using FirstKeysCore.FolderList;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.Activities;
using FirstKeysCore.Users;
using FirstKeysCore.TextLists;

namespace FirstKeysCore
{
    class FirstKeysCore : IFirstKeysCore
    {
        #region Code required for Singleton pattern
        private static IFirstKeysCore uniqueInstance;
        /// <summary>
        /// Any loading step that throws is logged and rethrown, so construction fails as a whole
        /// and GetInstance leaves the stored instance null; the next GetInstance call then runs the
        /// whole load again.
        /// </summary>
        private FirstKeysCore(IFolderList folderList)
        {
            ErrorLog.WriteEntry("First Keys Core starting to initialise.", System.Diagnostics.EventLogEntryType.Information);
            _folderList = folderList;

            //Load text lists
            ErrorLog.WriteEntry("First Keys Core: loading text lists.", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                // Text lists load in two passes: LoadFolders fills the manager with its
                // subfolders, then each folder reads its own files, which cannot happen before the
                // folders exist.
                _textListRootDir = new FolderManager<TextList>();
                _textListRootDir.SetProperties(_folderList[FirstKeysFolderIds.TextListsRootFolder]);
                _textListRootDir.LoadFolders();
                foreach (AFolder<TextList> folder in _textListRootDir)
                {
                    folder.LoadFiles();
                }
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Failed to read Text Lists root folder.", e, System.Diagnostics.EventLogEntryType.Error);
                throw e;
            }

            //Load activities
            ErrorLog.WriteEntry("First Keys Core: loading activities.", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                // _activityList, _userList and _textListLangInfoList are created by their field
                // initialisers, which run before this constructor body, so they can be filled here
                // without being created first.
                _activityList.LoadActivities(_folderList[FirstKeysFolderIds.ActivitiesFolder]);
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Failed to read activities.", e, System.Diagnostics.EventLogEntryType.Error);
                throw e;
            }
            

            //Load exercises
            ErrorLog.WriteEntry("First Keys Core: loading exercises.", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                _exerciseRootFolder = new FolderManager<Exercise>();
                _exerciseRootFolder.SetProperties(_folderList[FirstKeysFolderIds.ExercisesRootFolder]);
                _exerciseRootFolder.LoadFolders();
                foreach (AFolder<Exercise> folder in _exerciseRootFolder)
                {
                    folder.LoadFiles();
                }
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Failed to read exercise root folder", e, System.Diagnostics.EventLogEntryType.Error);
                throw e;
            }
            

            //Load users
            ErrorLog.WriteEntry("First Keys Core: loading users.", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                _userList.LoadUsers(_folderList[FirstKeysFolderIds.UsersFolder]);
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Failed to read users.", e, System.Diagnostics.EventLogEntryType.Error);
                throw e;
            }

            //Load avatars
            ErrorLog.WriteEntry("First Keys Core: loading avatars.", System.Diagnostics.EventLogEntryType.Information);
            // The avatar list takes the whole folder list and finds its own folder; this step has
            // no catch of its own, so anything it throws leaves the constructor without the error
            // entry the other steps write.
            _avatarList = new AvatarList(_folderList);

            //Load text list language infos
            ErrorLog.WriteEntry("First Keys Core: loading text list languages.", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                // LoadAll fills this instance's own list and returns it.
                _textListLangInfoList.LoadAll(_folderList[FirstKeysFolderIds.ExerciseLocaleFolder]);
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Failed to read textlistLanguageInfos.", e, System.Diagnostics.EventLogEntryType.Error);
                throw e;
            }
            
        }

        /// <summary>
        /// The folder list is used only by the call that creates the instance; later calls return
        /// the same object and ignore the argument passed.
        /// </summary>
        public static IFirstKeysCore GetInstance(IFolderList folderList)
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new FirstKeysCore(folderList);
            }
            return uniqueInstance;
        }
        #endregion

        #region Add the list which are deployed in the form
        private FolderManager<Exercise> _exerciseRootFolder;
        public FolderManager<Exercise> ExercisesRootFolder
        {
            get { return _exerciseRootFolder; }
        }

        private ActivityList _activityList = new ActivityList();
        public IActivityList Activities
        {
            get { return _activityList; }
        }

        private UserList _userList = new UserList();
        public IUserList Users
        {
            get 
            { 
                return _userList; 
            }
        }

        private FolderManager<TextList> _textListRootDir;
        public FolderManager<TextList> TextListRootDir
        {
            get { return _textListRootDir; }
        }

        private IFolderList _folderList;
        public IFolderList FolderList
        {
            get { return _folderList; }
        }

        private IAvatarList _avatarList;
        public IAvatarList AvatarList
        {
            get { return _avatarList; }
        }

        private LanguageInfoList _textListLangInfoList = new LanguageInfoList();
        public LanguageInfoList TextListLangInfoList
        {
            get 
            {
                return _textListLangInfoList;
            }
        }
        #endregion

        #region Exercise running

        /// <summary>
        /// Returns a new running exercise built from the exercise, the user and the report flag; if
        /// that construction throws, the error is logged and null is returned, so callers must
        /// check the result before using it.
        /// </summary>
        public ICurrentExercise StartExercise(IExercise currentExercise, IUser currentUser, bool saveReport)
        {
            try
            {
                ICurrentExercise exercise = new CurrentExercise(currentExercise, currentUser, saveReport);
                return exercise;
            }
            catch (Exception e)
            {
                // The message itself can throw if the user or exercise is null, and that exception
                // escapes the catch.
                ErrorLog.WriteEntry("Unable to start the exercise for user " + currentUser.Name + ", textlist " +
                                    currentExercise.TextListName + " and activity " + currentExercise.ActivityName, e, 
                                    System.Diagnostics.EventLogEntryType.Error);
                return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// Event data carrying only the name of the user whose report was written; the name is fixed by
    /// the constructor and is read-only afterwards.
    /// </summary>
    public class ReportWrittenEventArgs : EventArgs
    {
        private string _username;
        public string Username { get { return _username; } }

        public ReportWrittenEventArgs(string Username)
        {
            _username = Username;
        }
    }

}
