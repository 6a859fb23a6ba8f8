using System.Collections.Generic;
using System.Linq;
using FirstKeysCore.Exercises;
using FirstKeysCore.Activities;
using FirstKeysCore.TextLists;

namespace FirstKeysCore.FolderManager
{
    /// <summary>
    /// Provides static methods for syncing Exercises with the correct Activity or TextList.
    /// </summary>
    public static class SyncExercises
    {
        /// <summary>
        /// Get a list of exercises that use a TextList.
        /// </summary>
        /// <param name="currentTextlist">The "active" TextList</param>
        /// <returns></returns>
        public static List<Exercise> GetExercisesUsingTextList(TextList currentTextlist)
        {
            List<Exercise> exercisesWithTextlist = new List<Exercise>();

            // Scans every exercise folder under the root, so the cost grows with the total number
            // of exercises.
            FolderManager<Exercise> exRootManager = FKCManager.GetInstance().ExercisesRootFolder;

            foreach (AFolder<Exercise> exFolder in exRootManager)
            {
                // Each directory inside Exercises stored in psFolder
                foreach (Exercise exercise in exFolder)
                {
                    // Each exercise stored in BaseFolder
                    if ((exercise.TextListName == currentTextlist.Name) && (exercise.TextListFolderPath == currentTextlist.FolderName))
                    {
                        exercisesWithTextlist.Add(exercise);
                    }
                }
            }

            return exercisesWithTextlist;
        }

        /// <summary>
        /// Get a list of exercises that use an Activity.
        /// </summary>
        /// <param name="currentActivity"></param>
        /// <returns></returns>
        public static List<Exercise> GetExercisesUsingActivity(IActivity currentActivity)
        {
            List<Exercise> exercisesWithActivity = new List<Exercise>();

            FolderManager<Exercise> exRootManager = FKCManager.GetInstance().ExercisesRootFolder;

            foreach (AFolder<Exercise> exFolder in exRootManager)
            {
                // Each directory inside Exercises stored in psFolder
                foreach (Exercise exercise in exFolder)
                {
                    // Each exercise stored in BaseFolder
                    if (exercise.ActivityName == currentActivity.Name)
                    {
                        exercisesWithActivity.Add(exercise);
                    }
                }
            }

            return exercisesWithActivity;
        }


        /// <summary>
        /// Update the exercises with a new TextList.
        /// </summary>
        /// <param name="affectedExercises"></param>
        /// <param name="textListName"></param>
        /// <param name="textListFolder"></param>
        public static void UpdateExercises(List<Exercise> affectedExercises, string textListName, string textListFolder)
        {
            FolderManager<Exercise> exRootManager = FKCManager.GetInstance().ExercisesRootFolder;

            // Each folder gets only the exercises it holds itself, not others of the same name, so
            // Replace writes each file back to its own folder.
            foreach (AFolder<Exercise> exFolder in exRootManager)
            {
                // Each directory inside Exercises stored in psFolder
                List<Exercise> folderExercisesToUpdate = new List<Exercise>();

                foreach (Exercise affectedexercise in affectedExercises)
                {
                    // Each exercise stored in BaseFolder
                    if (exFolder.Contains(affectedexercise))
                    {
                        folderExercisesToUpdate.Add(affectedexercise);
                    }
                }

                // Folders with no affected exercises are skipped, so they raise no Changed event.
                if (folderExercisesToUpdate.Count > 0)
                    exFolder.UpdateExercises(folderExercisesToUpdate, textListName, textListFolder);
            }
        }


        /// <summary>
        /// Update the exercises with a new Activity object.
        /// </summary>
        /// <param name="affectedExercises"></param>
        /// <param name="activityName"></param>
        public static void UpdateExercises(List<Exercise> affectedExercises, string activityName)
        {
            FolderManager<Exercise> exRootManager = FKCManager.GetInstance().ExercisesRootFolder;

            foreach (AFolder<Exercise> exFolder in exRootManager)
            {
                // Each directory inside Exercises stored in psFolder
                List<Exercise> folderExercisesToUpdate = new List<Exercise>();

                // Grouped per folder for the same reason as the text list overload above.
                foreach (Exercise affectedexercise in affectedExercises)
                {
                    // Each exercise stored in BaseFolder
                    if (exFolder.Contains(affectedexercise))
                    {
                        folderExercisesToUpdate.Add(affectedexercise);
                    }
                }

                if (folderExercisesToUpdate.Count > 0)
                    exFolder.UpdateExercises(folderExercisesToUpdate, activityName);
            }
        }
    }
}
