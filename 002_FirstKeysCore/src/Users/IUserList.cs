/*
 * Declares an enumerable collection of users looked up by name, with a Changed event, operations
 * to create, add, save, remove, rename, duplicate and replace users, and checks on user names.
 */
using System;
using System.Collections.Generic;


namespace FirstKeysCore.Users
{
    public interface IUserList : IEnumerable<IUser>
    {
        IUser this[string name] { get; }

        event EventHandler Changed;

        IUser CreateNew();

        void Add(IUser user);
        void SaveChanges(IUser user);
        void Remove(IUser user);
        void Rename(IUser user, String newName);

        IUser Duplicate(IUser user);

        void Replace(IUser oldUser, IUser newUser);

        bool ContainsName(string userName);
        bool IsNameValid(string userName);
     
    }
}
