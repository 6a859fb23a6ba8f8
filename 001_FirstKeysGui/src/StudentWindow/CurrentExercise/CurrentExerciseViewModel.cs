/*
 * Gives the current exercise view the localized text shown while waiting. The constructor stores
 * the owning StudentWindowViewModel and rejects a null one with ArgumentNullException.
 */
using System;

using VMCommanding;
using FirstKeysCore;
using FirstKeysCore.Activities;
using FirstKeysGui.Localization;

namespace FirstKeysGui.StudentWindow.CurrentExercise
{
    public class CurrentExerciseViewModel
    {
        #region Members

        private StudentWindowViewModel _studentWindowViewModel;

        #endregion


        #region Constructor

        public CurrentExerciseViewModel(StudentWindowViewModel studentWindowViewModel)
        {
            if(studentWindowViewModel == null)
            {
                throw new ArgumentNullException("studentWindowViewModel");
            }

            _studentWindowViewModel = studentWindowViewModel;
        }

        #endregion


        #region Properties

        #region Labels / Messages etc Properties

        public string AvatarMessage
        {
            get
            {
                // Looked up through App.Localization on every get from the WaitingMessage key,
                // with no change notification.
                return App.Localization.GetTranslation(Localization.StudentWindow.WaitingMessage);
            }
        }

        #endregion
        #endregion
    }
}
