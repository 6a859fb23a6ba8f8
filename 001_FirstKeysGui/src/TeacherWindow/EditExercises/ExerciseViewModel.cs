/*
 * Wraps one exercise so a view can show whether it is complete and what is wrong with it. The
 * exercise's activity and text list are looked up again on every property read, through
 * GetActivity and GetTextList, and nothing is cached. Either lookup yields null when its target is
 * missing or fails to load. IsValidExercise, TextListErrors and TextListErrorsIcon all apply the
 * same three checks to those results: activity present, text list present, and at least one item
 * with gaps. The remaining properties return exercise fields or localized labels.
 */
using System;
using System.Diagnostics;

namespace FirstKeysGui.TeacherWindow.EditExercises {

    //////////////////////////////////////////////////////////////////////
    // Class: ExerciseViewModel
    //////////////////////////////////////////////////////////////////////
    public class ExerciseViewModel {
        /// <summary>
        /// Required: the constructor rejects null, so every property can dereference it without a
        /// check.
        /// </summary>
        private FirstKeysCore.Exercises.IExercise _exercise;

        //==============================================================
        // Constructor

        public ExerciseViewModel(FirstKeysCore.Exercises.IExercise exercise) {
            // Throws here rather than later, so a view model cannot exist without an exercise
            // behind it.
            if (exercise == null) {
                throw new ArgumentNullException("exercise");
            }
            _exercise = exercise;
        }

        //==============================================================
        // Coordinating properties and methods for the view to use

        public string Name {
            get { return _exercise.Name; }
        }

        /// <summary>
        /// True only when the activity resolves, the text list resolves, and the activity finds at
        /// least one gapped item in that list.
        /// </summary>
        public bool IsValidExercise {
            get {
                bool ret = true;

                if (this.GetActivity() == null) {
                    ret = false;
                }

                if (ret) {
                    if (this.GetTextList() == null) {
                        ret = false;
                    }
                }

                if (ret) {
                    // Each earlier check guards the next, so ItemsWithGaps is reached only when
                    // both lookups returned non-null.
                    if (this.GetActivity().ItemsWithGaps(this.GetTextList()) == 0) {
                        ret = false;
                    }
                }

                return ret;
            }
        }

        // Display...
        public string ActivityName {
            get { return _exercise.ActivityName; }
        }

        /// <summary>
        /// Shows a prompt to choose an activity when none resolves, otherwise a description
        /// generated from the activity.
        /// </summary>
        public string ActivityInfo {
            get {
                FirstKeysCore.Activities.IActivity activity = this.GetActivity();
                if (activity == null) {
                    return App.Localization.GetTranslation(FirstKeysGui.Localization.Activities.SelectActivityPrompt);
                } else {
                    return FirstKeysGui.Localization.ActivityDescription.AutoDescription(activity);
                }
            }
        }

        public string TextListName {
            // Joins folder and name with a backslash, e.g. folder "Lists" and name "Animals" give
            // "Lists\Animals", even when the list does not exist.
            get { return _exercise.TextListFolderPath + @"\" + _exercise.TextListName; }
        }

        public string TextListInfo {
            get {
                FirstKeysCore.TextLists.ITextList textList = this.GetTextList();
                if (textList == null) {
                    return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.SelectTextListPrompt);
                } else {
                    // The localized description is a format string whose first placeholder
                    // receives the item count, e.g. 12 for a twelve-item list.
                    return String.Format(App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.Description), textList.Items.Count);
                }
            }
        }

        public string TextListErrors {
            get {
                string ret;
                // Checks the text list before the activity, so when both are missing the text-list
                // message is the one shown.
                if (this.GetTextList() == null) {
                    ret = App.Localization.GetTranslation(FirstKeysGui.Localization.Errors.InvalidTextListPrompt);
                } else if (this.GetActivity() == null) {
                    ret = App.Localization.GetTranslation(FirstKeysGui.Localization.Errors.InvalidActivityPrompt);
                } else if (this.GetActivity().ItemsWithGaps(this.GetTextList()) == 0) {
                    ret = App.Localization.GetTranslation(FirstKeysGui.Localization.Errors.InvalidExercisePrompt1);
                } else {
                    // Runs ItemsWithGaps a second time to put the count into the success message,
                    // e.g. 5 gapped items fill the placeholder with 5.
                    ret = String.Format(App.Localization.GetTranslation(FirstKeysGui.Localization.Errors.ValidExercisePrompt), this.GetActivity().ItemsWithGaps(this.GetTextList()));
                }

                return ret;
            }
        }

        /// <summary>
        /// Uses the same three conditions as TextListErrors; the warning image path is returned for
        /// any failure and an empty string when the exercise is valid.
        /// </summary>
        public string TextListErrorsIcon {
            get {
                if (this.GetTextList() == null) {
                    return @"..\..\Images\warning.png";
                } else if (this.GetActivity() == null) {
                    return @"..\..\Images\warning.png";
                } else if (this.GetActivity().ItemsWithGaps(this.GetTextList()) == 0) {
                    return @"..\..\Images\warning.png";
                } else {
                    return string.Empty;
                }
            }
        }

        // Panel 0
        public string RenameFolderButton {
            // These label properties return fresh translations on each read and do not depend on
            // the exercise.
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.RenameFolderButton); }
        }

        public string DeleteFolderButton {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.DeleteFolderButton); }
        }

        // Panel 1
        public string TextListHeader {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.TextListHeader); }
        }

        public string ChooseTextListButton {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.ChooseTextListButton); }
        }

        // Panel 2
        public string ActivityHeader {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.ActivityHeader); }
        }

        public string ChooseActivityButton {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.ChooseActivityButton); }
        }

        // Panel 3
        public string RenameExerciseButton {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.RenameExerciseButton); }
        }

        public string DeleteExerciseButton {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.DeleteExerciseButton); }
        }

        //==============================================================
        // Other methods

        private FirstKeysCore.Activities.IActivity GetActivity() {
            // If the activity selected by the exercise name could not be found...
            if (!App.FKCore.Activities.ContainsName(_exercise.ActivityName)) {
                return null;
            }

            // Even after the name check passes, loading can throw; the failure is logged as a
            // warning and reported as null, so callers only ever see null for "no usable
            // activity".
            try {
                return _exercise.GetActivity();
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("IExercise.GetActivity failed.", ex, System.Diagnostics.EventLogEntryType.Warning);
                return null;
            }
        }

        /// <summary>
        /// Mirrors GetActivity: an existence check first, then a guarded load, with null standing
        /// for a missing or unloadable text list.
        /// </summary>
        private FirstKeysCore.TextLists.ITextList GetTextList() {
            // An exercise can validly be selected without a valid activity or text list selected
            if (!FirstKeysGui.Utils.TextListHelper.TextListExists(_exercise.TextListFolderPath, _exercise.TextListName)) {
                return null;
            }

            try {
                return _exercise.GetTextList();
            } catch (Exception ex) {
                FirstKeysCore.ErrorLog.WriteEntry("IExercise.GetTextList failed.", ex, System.Diagnostics.EventLogEntryType.Warning);
            }

            // Reached only after a logged exception, because a successful load returns inside the
            // try.
            return null;
        }
    }
}
