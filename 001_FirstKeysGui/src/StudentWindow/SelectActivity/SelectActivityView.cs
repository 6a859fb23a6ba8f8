/*
 * Shows the activities a student can choose and drives the choose-activity step of the student
 * window. The view model is itself the observable list of activity items. It rebuilds that list
 * from the core activity collection when the collection changes or Update is called, keeping only
 * activities with gap items in the selected text list, if one is chosen. The current item of the
 * default collection view is the selection. Commands held in a command sink either start an
 * exercise, once a text list is also chosen, or move the window to the text-list step. It reads
 * the sibling text-list view model's selection, and that view model reads this one's.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using FirstKeysCore;
using FirstKeysCore.TextLists;
using FirstKeysGui.Utils;

namespace FirstKeysGui.StudentWindow.SelectActivity
{
  /// <summary>
  /// Interaction logic for SelectActivityView.xaml
  /// </summary>
  public partial class SelectActivityView : UserControl
  {
    public SelectActivityView()
    {
      InitializeComponent();
    }
  }

  //
  // Data Model
  //
  public class SelectActivityViewModel : ObservableCollection<ActivityListItemViewModel>, INotifyPropertyChanged, VMCommanding.ICommandSink
  {
    #region class commands
    /// <summary>
    /// Static and shared by every instance; each instance maps them to its own handlers in
    /// RegisterCommands.
    /// </summary>
    public static readonly RoutedCommand StartExerciseCommand = new RoutedCommand();
    public static readonly RoutedCommand BackCommand = new RoutedCommand();
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the SelectActivityViewModel class.
    /// </summary>
    public SelectActivityViewModel(StudentWindowViewModel studentWindowViewModel)
    {
      if (studentWindowViewModel == null)
        throw new ArgumentNullException("studentWindowViewModel");

      _studentWindowViewModel = studentWindowViewModel;

      // Sorts the default view by Name ascending while the collection keeps insertion order; the
      // current item of this same view is what SelectedActivityName and CanStartExercise read.
      CollectionViewSource.GetDefaultView(this).SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
      // Rebuilds the list whenever the core activity collection changes; the finalizer removes
      // this handler again.
      App.FKCore.Activities.Changed += new EventHandler(ActivitiesChanged);
      CollectionViewSource.GetDefaultView(this).CurrentChanged += new EventHandler(SelectActivityViewModel_CurrentChanged);
      // Fills the list once; _studentWindowViewModel must already be set, since ActivitiesChanged
      // reads the text-list view model through it and treats a null one as no text list chosen.
      ActivitiesChanged(null, null);

      RegisterCommands();
    }

    ~SelectActivityViewModel()
    {
      UnRegisterCommands();

      if (App.FKCore != null)
        App.FKCore.Activities.Changed -= new EventHandler(ActivitiesChanged);
    }
    #endregion // Constructors

    #region Properties

    /// <summary>
    /// Yields an empty string, not null, when nothing is current, for example after
    /// DeselectActivity or with an empty list; callers test it with string.IsNullOrEmpty.
    /// </summary>
    public string SelectedActivityName
    {
      get
      {
        ActivityListItemViewModel activityListItemViewModel = CollectionViewSource.GetDefaultView(this).CurrentItem as ActivityListItemViewModel;

        if (activityListItemViewModel == null)
          return string.Empty;

        return activityListItemViewModel.Name;
      }
    }

    /*==================================================*/
    public string NextImage
    {
      get
      {
        // The start image appears only once a text list is also chosen, because StartExercise then
        // begins the exercise instead of moving to the text-list step.
        if (string.IsNullOrEmpty(_studentWindowViewModel.SelectTextListViewModel.SelectedTextListName))
          return "..\\..\\Images\\next.png";
        else
          return "..\\..\\Images\\test.png";
      }
    }

    /*==================================================*/
    public string NextLabel
    {
      get
      {
        // Same rule as NextImage: Start when a text list is chosen, otherwise Next.
        if (string.IsNullOrEmpty(_studentWindowViewModel.SelectTextListViewModel.SelectedTextListName))
          return App.Localization.GetTranslation(FirstKeysGui.Localization.General.Next);
        else
          return App.Localization.GetTranslation(FirstKeysGui.Localization.General.Start);
      }
    }

    /*==================================================*/
    public string ActivityMessage
    {
      get
      {
        // Looked up through the localization service on each read rather than cached.
        return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.ActivityMessage);
      }
    }
    /*==================================================*/
    public string SelectPrompt
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.SelectActivityPrompt);
      }
    }

    /*==================================================*/
    public string OtherOptionsTitle
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.OtherOptionsTitle);
      }
    }
    /*==================================================*/
    public string GoBackOption
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.GoBackOption);
      }
    }
    #endregion // Properties

    #region Public interface

    public void DeselectActivity()
    {
      // Moving to the first item and then one before it leaves the position before the start, so
      // CurrentItem becomes null; with three items and the second current, the position goes 1 to
      // 0 to -1. MoveCurrentToPrevious alone would only step back one item.
      CollectionViewSource.GetDefaultView(this).MoveCurrentToFirst();
      CollectionViewSource.GetDefaultView(this).MoveCurrentToPrevious();
    }

    public void Update()
    {
      // Rebuilds the list against the current text-list choice, then refreshes the label and
      // image, which depend on that choice too.
      ActivitiesChanged(null, null);
      this.OnPropertyChanged("NextLabel");
      this.OnPropertyChanged("NextImage");
    }
    #endregion // Public interface

    #region Private interface

    void RegisterCommands()
    {
      ErrorLog.WriteEntry("StudentWindow: registering SelectActivityViewModel commands.", System.Diagnostics.EventLogEntryType.Information);
      // StartExercise is enabled only while an activity is current; Back is always enabled.
      _commandSink.RegisterCommand(StartExerciseCommand
                                  , param => this.CanStartExercise
                                  , param => this.StartExercise());

      _commandSink.RegisterCommand(BackCommand
                                  , param => true
                                  , param => this.Back());
    }

    void UnRegisterCommands()
    {
      _commandSink.UnregisterCommand(StartExerciseCommand);
      _commandSink.UnregisterCommand(BackCommand);
    }

    /*==================================================*/
    public bool CanStartExercise
    {
      get 
      {
        ActivityListItemViewModel activityListItemViewModel = CollectionViewSource.GetDefaultView(this).CurrentItem as ActivityListItemViewModel;

        return (activityListItemViewModel != null);
      }
    }
    /*==================================================*/
    public void StartExercise()
    {
      try
      {
        // An activity alone is not enough: with no text list the window moves to the text-list
        // step, where SelectTextListViewModel.StartExercise completes the pair.
        string selectedTextList = _studentWindowViewModel.SelectTextListViewModel.SelectedTextListName;
        if (string.IsNullOrEmpty(selectedTextList))
        {
          _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectTextList;
        }
        else
        {
          // SelectedActivityName is read here, before DeselectActivity clears it; both selections
          // are then cleared and the window moves to exercise selection.
          _studentWindowViewModel.StartExercise(selectedTextList, SelectedActivityName);
          DeselectActivity();
          _studentWindowViewModel.SelectTextListViewModel.DeselectTextList();
          _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectExercise;
        }
      }
      catch (Exception ex)
      {
        // Exceptions are logged as warnings and not rethrown; any steps after the failing one are
        // skipped, so the window state may stay unchanged.
        ErrorLog.WriteEntry("Unhandled exception for StartExercise in SelectActivityViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
      }
    }

    /*==================================================*/
    public void Back()
    {
      try
      {
        // The activity choice is cleared either way; the window returns to the text-list step when
        // a text list is chosen, otherwise to the build-exercise step.
        DeselectActivity();
        if (!string.IsNullOrEmpty(_studentWindowViewModel.SelectTextListViewModel.SelectedTextListName))
        {
          _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectTextList;
        }
        else
        {
          _studentWindowViewModel.StudentWindowState = StudentWindowState.BuildExercise;
        }
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for Back in SelectActivityViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
      }
    }

    void ActivitiesChanged(object sender, EventArgs e)
    {
      try
      {
        // Rebuilds from scratch; each core activity is tested against the selected text list and
        // added only if it passes.
        this.Clear();
        foreach (var activity in App.FKCore.Activities)
        {
          // Starts at 1 so that with no text list chosen, or a name that resolves to no list,
          // every activity is listed; with a list, ItemsWithGaps returning 0 hides the activity
          // and 3 shows it.
          int nrOfGapsInScope = 1;
          string textListName = string.Empty;
          // A null sibling view model counts as no text list chosen.
          if (_studentWindowViewModel.SelectTextListViewModel != null)
            textListName = _studentWindowViewModel.SelectTextListViewModel.SelectedTextListName;

          if (!string.IsNullOrEmpty(textListName))
          {
            var textList = TextListHelper.GetTextList(textListName);
            if (textList != null)
            {
              nrOfGapsInScope = activity.ItemsWithGaps(textList);
            }
          }
          if (nrOfGapsInScope > 0)
          {
            this.Add(new ActivityListItemViewModel(activity));
          }
        }
      }
      catch (Exception ex)
      {
        // On failure the list keeps the items added before the exception.
        ErrorLog.WriteEntry("Unable to update activities list.", ex, System.Diagnostics.EventLogEntryType.Warning);
      }
      // Raised whether or not the rebuild succeeded.
      this.OnPropertyChanged("Activities");
    }

    #endregion // Private interface

    #region Event Handlers
    void SelectActivityViewModel_CurrentChanged(object sender, EventArgs e)
    {
      try
      {
        // Lets bindings re-read CanStartExercise whenever the current item moves, including the
        // move to no item that DeselectActivity makes.
        this.OnPropertyChanged("CanStartExercise");
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for SelectActivityViewModel_CurrentChanged in SelectActivityViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
      }
    }
    #endregion // Event Handlers

    #region Implement INotifyPropertyChanged interface
    public event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion // Implement INotifyPropertyChanged interface

    #region Implement ICommandSink interface
    /// <summary>
    /// Both interface methods forward to the sink filled in RegisterCommands.
    /// </summary>
    public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
    {
      return _commandSink.CanExecuteCommand(command, parameter, out handled);
    }

    public void ExecuteCommand(ICommand command, object parameter, out bool handled)
    {
      _commandSink.ExecuteCommand(command, parameter, out handled);
    }
    #endregion // Implement ICommandSink interface

    #region Private data members
    /// <summary>
    /// Parent view model: the route to the sibling text-list view model and owner of the window
    /// state this class changes.
    /// </summary>
    StudentWindowViewModel _studentWindowViewModel;
    /// <summary>
    /// Per-instance sink; registration and unregistration act on this same object.
    /// </summary>
    readonly VMCommanding.CommandSink _commandSink = new VMCommanding.CommandSink();
    #endregion // Private data members

  } // SelectActivityViewModel
}
