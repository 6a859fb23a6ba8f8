using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

using FirstKeysCore;
using FirstKeysCore.Activities;
using FirstKeysCore.GapFinder;

using FirstKeysGui.Localization;

namespace FirstKeysGui.ActivityEditor
{
    /// <summary>
    /// ViewModel for the ActivityEditor window
    /// </summary>
    public class ActivityEditorViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Every setter writes straight into this activity, and the view model keeps no copy to
        /// restore.
        /// </summary>
        private IActivity _activity;

        private GapFinderTranslations _gapFinders;
        private Dictionary<ShowKeys, string> _showKeysList;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activity"></param>
        public ActivityEditorViewModel(IActivity activity)
        {
            _activity = activity;
            // A null activity throws ArgumentNullException.
            if (_activity == null) { throw new ArgumentNullException("activity"); }
        }

        #region Initialisation methods
        /// <summary>
        /// Initialise the _gapFinders list and ensure the ItemSource of CollectionViewController
        /// is set correctly
        /// </summary>
        private void InitGapFinderList()
        {
            // Built lazily on the first read of GapFinderList. The default view for this
            // dictionary is the same one the combo box synchronises with, so moving its current
            // item selects the activity's gap finder.
            _gapFinders = new GapFinderTranslations();
            // Positioned before the handler is attached, so the initial selection does not write
            // back to the activity or log a change. If the activity's id is absent, the view keeps
            // its initial current item.
            SetCurrentItem<GapFinderIds, string>(_gapFinders, _activity.GapFinderId);
            CollectionViewSource.GetDefaultView(_gapFinders).CurrentChanged += new EventHandler(GapFinderList_CurrentChanged);
        }
        /// <summary>
        /// Initialise the _showKeysList and ensure the ItemSource of CollectionViewController
        /// is set correctly
        /// </summary>
        private void InitShowKeysList()
        {
            // Same order as the gap finder list: position first, then subscribe.
            _showKeysList = new ShowKeysTranslations();
            SetCurrentItem<ShowKeys, string>(_showKeysList, _activity.KeyboardStyle);
            CollectionViewSource.GetDefaultView(_showKeysList).CurrentChanged += new EventHandler(ShowKeysList_CurrentChanged);
        }
        #endregion
        #region Helper methods
        /// <summary>
        /// Helper method to move to the appropriate item in a list of objects
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="item"></param>
        private void SetCurrentItem<T>(List<T> list, T item)
        {
            ICollectionView cView = CollectionViewSource.GetDefaultView(list);
            if (list.Contains(item))
                cView.MoveCurrentTo(item);
        }
        /// <summary>
        /// Helper method to move to the appropriate item in a dictionary
        /// </summary>
        /// <typeparam name="TKey">The dictionary key type</typeparam>
        /// <typeparam name="TValue">The dictionary value type</typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        private void SetCurrentItem<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key)
        {
            // Keys are unique, so at most one pair matches. MoveCurrentTo finds it because
            // KeyValuePair compares by value.
            foreach (KeyValuePair<TKey, TValue> kvp in dictionary)
            {
                if (kvp.Key.Equals(key))
                {
                    CollectionViewSource.GetDefaultView(dictionary).MoveCurrentTo(kvp);
                    break;
                }
            }
        }
        #endregion

        #region First screen properties
        /// <summary>
        /// The name of the activity
        /// </summary>
        public string Name
        {
            get { return _activity.Name; }
            set { _activity.Name = value; }
        }

        /// <summary>
        /// The description of the activity
        /// </summary>
        public string Description
        {
            get { return _activity.ActivityDescription; }
            set { _activity.ActivityDescription = value; }
        }

        /// <summary>
        /// Whether or not to randomise the order of the presented text
        /// </summary>
        public bool IsRandomOrder
        {
            get { return _activity.IsRandomOrder; }
            set 
            {
                if (_activity.IsRandomOrder != value)
                {
                    _activity.IsRandomOrder = value;
                    OnPropertyChanged("IsRandomOrder");
                }
            }
        }
        #endregion

        #region Gap finder methods
        /// <summary>
        /// The list of gap finders shown in the combo box
        /// </summary>
        public Dictionary<GapFinderIds, string> GapFinderList
        {
            get
            {
                if (_gapFinders == null) { InitGapFinderList(); }
                return _gapFinders;
            }
        }
        /// <summary>
        /// The string of the gap list to find.  User can customise this when the gap finder list
        /// parameter is set
        /// </summary>
        public string GapList
        {
            // Joined with bare commas, so ["a","b"] shows as "a,b".
            get { return String.Join(",", _activity.GapList.ToArray()); }
            set 
            {
                // Unchanged text leaves the list alone. New text is split on commas without
                // trimming: "a, b" stores "a" and " b", and empty text stores one empty entry.
                if (GapList != value)
                {
                    _activity.GapList = new List<string>(value.Split(','));
                }
            }
        }
        /// <summary>
        /// Whether or not the user can edit the gap list string for display
        /// </summary>
        public bool IsGapListEditable
        {
            // Only the FromGapList finder lets the user type the list. The gap-finder handler raises a
            // change for this property.
            get { return _activity.GapFinderId == GapFinderIds.FromGapList; }
        }
        #endregion

        #region Keyboard editor methods
        /// <summary>
        /// The list of additional keys to display
        /// </summary>
        public Dictionary<ShowKeys, string> ShowKeysList
        {
            get
            {
                if (_showKeysList == null) { InitShowKeysList(); }
                return _showKeysList;
            }
        }
        # endregion

        #region GUI properties
        /// <summary>
        /// The title of the window
        /// </summary>
        public string WindowTitle
        {
            // Labels are looked up on every read, so App's localisation must already be loaded.
            get { return App.Localization.GetTranslation(Activities.WindowTitle); }
        }
        /// <summary>
        /// The label for the name text box
        /// </summary>
        public string NameLabel
        {
            get { return App.Localization.GetTranslation(Activities.Name); }
        }
        /// <summary>
        /// The name of the gap header group
        /// </summary>
        public string GapHeader
        {
            get { return App.Localization.GetTranslation(Activities.GapHeader); }
        }
        /// <summary>
        /// The label for the gap letters group
        /// </summary>
        public string GapLetters
        {
            get { return App.Localization.GetTranslation(Activities.GapLetters); }
        }
        /// <summary>
        /// The label for the gap list text block
        /// </summary>
        public string GapListLabel
        {
            get { return App.Localization.GetTranslation(Activities.GapList); }
        }
        /// <summary>
        /// The instructions label
        /// </summary>
        public string GapInstruct
        {
            get { return App.Localization.GetTranslation(Activities.GapInstruct); }
        }
        /// <summary>
        /// The label for the shuffle check box
        /// </summary>
        public string Shuffle
        {
            get { return App.Localization.GetTranslation(Activities.Shuffle); }
        }
        /// <summary>
        /// The label for the keyboard group box
        /// </summary>
        public string Keyboard
        {
            get { return App.Localization.GetTranslation(Activities.Keyboard); }
        }
        /// <summary>
        /// The OK text for the button
        /// </summary>
        public string OKButton
        {
            get { return App.Localization.GetTranslation(General.OK); }
        }
        /// <summary>
        /// The Cancel text for the button
        /// </summary>
        public string CancelButton
        {
            get { return App.Localization.GetTranslation(General.Cancel); }
        }
        #endregion

        #region Event handlers
        private void GapFinderList_CurrentChanged(object sender, EventArgs e)
        {
            ErrorLog.WriteEntry("Different gap finder selected (ActivityEditorViewModel)", System.Diagnostics.EventLogEntryType.Information);
            // Failures are logged as warnings and not rethrown, so they do not reach the binding.
            try
            {
                // CurrentItem is null when nothing is selected, and the type check ignores that
                // case.
                object o = CollectionViewSource.GetDefaultView(_gapFinders).CurrentItem;
                if (o is KeyValuePair<GapFinderIds, string>)
                {
                    _activity.GapFinderId = ((KeyValuePair<GapFinderIds, string>)o).Key;
                    // The gap list text box binds IsEnabled to this, so it must be told when the
                    // finder changes.
                    OnPropertyChanged("IsGapListEditable");
                }
            }
            catch (Exception ex) { ErrorLog.WriteEntry("Unhandled exception for GapFinderList_CurrentChanged in ActivityEditorViewModel", ex, System.Diagnostics.EventLogEntryType.Warning); }
        }
        private void ShowKeysList_CurrentChanged(object sender, EventArgs e)
        {
            ErrorLog.WriteEntry("Different keyboard selected (ActivityEditorViewModel)", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                object o = CollectionViewSource.GetDefaultView(_showKeysList).CurrentItem;
                if (o is KeyValuePair<ShowKeys, string>)
                { _activity.KeyboardStyle = ((KeyValuePair<ShowKeys, string>)o).Key; }
            }
            catch (Exception ex) { ErrorLog.WriteEntry("Unhandled exception for ShowKeysList_CurrentChanged in ActivityEditorViewModel", ex, System.Diagnostics.EventLogEntryType.Warning); }
        }
        #endregion

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Raises the property changed data for a property
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // The event is null when there are no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Occurs when a property is changed in the view model
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
