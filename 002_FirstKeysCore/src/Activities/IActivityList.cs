/*
 * Declares an enumerable collection of activities looked up by name, with a Changed event, create,
 * add, remove, replace, rename and duplicate operations, and checks on activity names.
 */
using System;
using System.Collections.Generic;

namespace FirstKeysCore.Activities
{
    public interface IActivityList : IEnumerable<IActivity>
    {
        IActivity this[string name] { get; }

        event EventHandler Changed;

        IActivity CreateNew();
        void Add(IActivity activity);
        void Remove(IActivity activity);
        void Replace(IActivity oldActivity, IActivity newActivity);
        void Rename(IActivity activity, string newName);

        IActivity Duplicate(IActivity activity);

        bool ContainsName(string activityName);
        bool IsNameValid(string activityName);
     
    }
}
