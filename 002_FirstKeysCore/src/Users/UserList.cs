/*
 * Keeps an in-memory list of users that mirrors a users folder, where each user has a subfolder
 * holding an info.xml file. LoadUsers must run first: it caches the folder path that CreateNew,
 * Add, SaveChanges, Remove and Rename build paths from, and it fills the list from each
 * subfolder's file. Add, Remove, Rename and Replace raise Changed after their work, while
 * SaveChanges only rewrites the file. Name checks ignore case, but the indexer matches exactly.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using FirstKeysCore.Util;
using FirstKeysCore.Users;

namespace FirstKeysCore.Users
{
    internal class UserList
        : IUserList
    {
        private List<IUser> _items = new List<IUser>();
        private string _usersFolder;
        #region IUserList Members

        /// <summary>
        /// Linear search with an exact, case-sensitive match that throws KeyNotFoundException when
        /// nothing matches. A name that ContainsName accepts, such as "bob" when the list holds
        /// "Bob", can still miss here.
        /// </summary>
        public IUser this[string name]
        {
            get 
            { 
                foreach (IUser user in _items)
                    if (user.Name == name)
                        return user;
                throw new KeyNotFoundException();
            }
        }

        public event EventHandler Changed;

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, new EventArgs());
        }

        /// <summary>
        /// Opens and sets all info.xml files in each (valid) subfolder into a list of Users.
        /// This also caches the selected folder.
        /// </summary>
        public void LoadUsers(string usersFolder)
        {
            ErrorLog.WriteEntry("FirstKeysCore.Users.UserList.LoadUsers - usersFolder: '" + usersFolder + "'.", System.Diagnostics.EventLogEntryType.Information);

            // Cached before the scan, so the later path-building methods use this folder even if
            // every subfolder fails to load.
            _usersFolder = usersFolder;

            DirectoryInfo uf = new DirectoryInfo(_usersFolder);
            foreach (DirectoryInfo d in uf.GetDirectories())
            {

                ErrorLog.WriteEntry("FirstKeysCore.Users.User.LoadUsers - trying subfolder: '" + d.Name + "'.", System.Diagnostics.EventLogEntryType.Information); 
               
                if ((d.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                {
                    ErrorLog.WriteEntry("FirstKeysCore.Users.User.LoadUsers - directory attributes do not match.", System.Diagnostics.EventLogEntryType.Information);
                    continue;
                }

                // A missing or unreadable info.xml only logs a warning and skips that subfolder,
                // so the remaining users still load.
                try
                {
                    string fileName = Path.Combine(d.FullName, "info.xml");
                    ErrorLog.WriteEntry(string.Format("FirstKeysCore.Users.UserList - Trying load xml file: '{0}'.", fileName), System.Diagnostics.EventLogEntryType.Information);

                    IUser u = User.ReadXmlFile(fileName);

                    // The folder name replaces whatever name the file held, which keeps Name in
                    // step with the folder path that the other methods rebuild from it.
                    u.Name = d.Name;
                    _items.Add(u);
                }
                catch (Exception ex) { ErrorLog.WriteEntry("Problem loading user xml file in " + d.FullName, ex, System.Diagnostics.EventLogEntryType.Warning); }
            }
        }

        public IUser CreateNew()
        {
            ErrorLog.WriteEntry("UserList: creating new User; folder location " + _usersFolder, System.Diagnostics.EventLogEntryType.Information);
            return new User(_usersFolder);
        }
        public void Add(IUser user)
        {
            // The duplicate check ignores case, so "Bob" is refused when "bob" exists. The folder
            // and info.xml are written before the list gains the user, so a failed write leaves
            // the list and Changed untouched.
            if (!ContainsName(user.Name))
            {
                // create a folder
                FileOps.DirectoryPath(_usersFolder, user.Name).Create();
                // give the folder an xml file of the given name
                string fileName = Path.Combine(user.Name, "info.xml");

                fileName = Path.Combine(_usersFolder, fileName);
                User.WriteXmlFile(user, fileName);

                // store user in list
                _items.Add(user);
                OnChanged();
            }
            else throw new Exception("User already exists");
        }

        public void SaveChanges(IUser user)
        {
            // Only the name is checked, and case is ignored, so the passed object need not be the
            // instance held in the list.
            if(!ContainsName(user.Name))
                throw new ArgumentException("User is not already in list.");

            string fileName = Path.Combine(user.Name, "info.xml");
            fileName = Path.Combine(_usersFolder, fileName);
            User.WriteXmlFile(user, fileName);
        }

        public void Remove(IUser user)
        {
            // Deletes the folder and everything in it recursively before touching the list. If the
            // delete throws, the list keeps the user and Changed is not raised.
            FileOps.DirectoryPath(_usersFolder, user.Name).Delete(true);
            _items.Remove(user);
            OnChanged();
        }

        public void Rename(IUser user, string newName)
        {
            // An invalid or taken newName leaves both the folder and Name unchanged, yet Changed
            // is still raised. Because a taken name is checked without case, renaming "bob" to
            // "Bob" is refused.
            if (IsNameValid(newName))
            {
                DirectoryInfo oldDir = FileOps.DirectoryPath(_usersFolder, user.Name);
                DirectoryInfo newDir = FileOps.DirectoryPath(_usersFolder, newName);

                oldDir.MoveTo(newDir.FullName);

                user.Name = newName;
            }
            OnChanged();
        }

        public IUser Duplicate(IUser user)
        {
            // The copy is not put in the list, so Add or Replace must be called to store it.
            return new User(user, _usersFolder);
        }

        /// <summary>
        /// Replace the old user with the new user. The names must be the same.
        /// Also, SaveChanges is called automatically.
        /// </summary>
        public void Replace(IUser oldUser, IUser newUser)
        {
            if (oldUser.Name != newUser.Name)
                throw new ArgumentException("User names must be the same");

            // If oldUser is not in the list, Remove just returns false and newUser is added
            // anyway. Adding before SaveChanges matters because SaveChanges throws unless a user
            // with that name is in the list.
            _items.Remove(oldUser);
            _items.Add(newUser);
            SaveChanges(newUser);
            OnChanged();
        }

        /// <summary>
        /// Check if any user has the name given. Not case-sensitive.
        /// </summary>
        /// <param name="userName">the name to check</param>
        /// <returns>true if there is a user with that name, false otherwise</returns>
        public bool ContainsName(string userName)
        {
            // Both sides are lowered with the current culture before comparing, so "Anna" and
            // "ANNA" count as the same name.
            foreach (IUser u in _items)
                if (u.Name.ToLower() == userName.ToLower())
                    return true;
            return false;
        }

        /// <summary>
        /// Check that the name is valid and no user in the list has that name.
        /// </summary>
        public bool IsNameValid(string userName)
        {
            if (!FileOps.IsNameValid(userName))
                return false;
            return !ContainsName(userName);
        }

        #endregion

        #region IEnumerable<User> Members

        public IEnumerator<IUser> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
