using System;
using FirstKeysCore.Activities;

namespace FirstKeysGui.TeacherWindow.EditActivities
{
    /// <summary>
    /// A list item view model to display the activity name, description and command buttons.
    /// </summary>
    /// <version major="2" minor="8" date="2011/01/24" />
    public class ActivityListItemViewModel
    {
        /// <summary>
        /// The activity is held for the item's lifetime and read on every get. No change
        /// notification is raised, so edits to it appear only when bindings read again.
        /// </summary>
        private IActivity _activity;

        /// <summary>
        /// A constructor for the view model.
        /// </summary>
        /// <version major="2" minor="8" date="2011/01/24" />
        public ActivityListItemViewModel(IActivity activity)
        {
            // Check the parameter.
            if (activity == null)
                throw new ArgumentNullException("activity");

            _activity = activity;
        }

        /// <summary>
        /// Gets the activity name.
        /// </summary>
        /// <version major="2" minor="8" date="2011/01/24" />
        public string Name
        {
            get { return _activity.Name; }
        }

        /// <summary>
        /// Gets the activity description.
        /// </summary>
        /// <version major="2" minor="8" date="2011/01/28" />
        public string Description
        {
            // The description is built from the activity by AutoDescription on every read rather
            // than stored.
            get { return FirstKeysGui.Localization.ActivityDescription.AutoDescription(this._activity); }
        }

        /// <summary>
        /// Gets the EditActivityButton message text.
        /// </summary>
        /// <value>The EditActivityButton message text.</value>
        /// <version major="2" minor="8" date="2011/01/24"/>
        public string EditActivityButton
        {
            // Captions are translated on every read; nothing here raises change notification.
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.EditActivityButton); }
        }

        /// <summary>
        /// Gets the CopyActivityButton message text.
        /// </summary>
        /// <value>The CopyActivityButton message text.</value>
        /// <version major="2" minor="8" date="2011/01/24"/>
        public string CopyActivityButton
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.CopyActivityButton); }
        }

        /// <summary>
        /// Gets the DeleteActivityButton message text.
        /// </summary>
        /// <value>The DeleteActivityButton message text.</value>
        /// <version major="2" minor="8" date="2011/01/24"/>
        public string DeleteActivityButton
        {
            get { return App.Localization.GetTranslation(FirstKeysGui.Localization.TeacherWindow.DeleteActivityButton); }
        }
    }
}
