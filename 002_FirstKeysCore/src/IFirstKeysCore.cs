/*
 * Declares the core entry point and the running exercise it hands out. IFirstKeysCore exposes the
 * exercise and text-list folder managers, the activity, user and avatar lists, folder lookup and
 * language info, and StartExercise, which takes an exercise, a user and a save-report flag and
 * returns an ICurrentExercise. That object gives the current text, activity, keyboard, report and
 * star, takes key presses with their source through PressKey, advances with MoveToNextText, and
 * raises events, three of which use the delegates declared here.
 */
using System;

using FirstKeysCore.FolderManager;
using FirstKeysCore.FolderList;
using FirstKeysCore.Activities;
using FirstKeysCore.Avatars;
using FirstKeysCore.Exercises;
using FirstKeysCore.Users;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.TextLists;

namespace FirstKeysCore
{
    public delegate void ExerciseFinishedHandler(object sender, ExerciseFinishedEventArgs e);
    public delegate void KeyPressedHandler(object sender, KeyPressedEventArgs e);
    public delegate void HintChangedHandler(object sender, HintChangedEventArgs e);

    public interface ICurrentExercise
    {
        ITextInfo ExerciseText { get; }
        IActivity CurrentActivity { get; }
        KeyboardLayout Keyboard { get; }
        Reports.IReport Report { get; }
        Reports.Star CurrentStar { get; }
        String LocaleId { get; }

        void PressKey(String KeyString, String keypressSource);

        bool MoveToNextText();

        event EventHandler TextStarted;
        event EventHandler TextChanged;
        event KeyPressedHandler KeyPressed;
        event HintChangedHandler HintChanged;
        event EventHandler TextFinished;
        event ExerciseFinishedHandler ExerciseFinished;
        event EventHandler KeyboardLayoutChanged;

    }


    public interface IFirstKeysCore
    {
        FolderManager<Exercise> ExercisesRootFolder { get; }

        IActivityList Activities { get; }

        IUserList Users { get; }

        FolderManager<TextList> TextListRootDir { get; }

        FolderList.IFolderList FolderList { get; }

        IAvatarList AvatarList { get;  }

        LanguageInfoList TextListLangInfoList { get; }  

        ICurrentExercise StartExercise(IExercise currentExercise, IUser user, bool saveReport);
    }
}
