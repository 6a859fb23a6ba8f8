/*
 * Drives the choose-text-list step of the student window, mirroring the activity step: a folder
 * tree of text lists is the chooser, and the selected tree item's name is the selection. When an
 * activity is already chosen, Update installs a filter so the tree offers only text lists that
 * GetLanguageInfo resolves and that hold gap items for that activity. StartExercise starts an
 * exercise when both choices exist, or else moves to the activity step. Back returns to the
 * activity or build-exercise step. Selections are read from SelectActivityViewModel through the
 * shared parent, and commands go through a per-instance command sink.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using FirstKeysCore;
using FirstKeysGui.FolderTreeView;
using FirstKeysCore.Activities;

namespace FirstKeysGui.StudentWindow.SelectTextList
{
  //
  // Data Model
  //
  public class SelectTextListViewModel : VMCommanding.ICommandSink, INotifyPropertyChanged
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
    /// Initializes a new instance of the SelectTextListViewModel class.
    /// </summary>
    public SelectTextListViewModel(StudentWindowViewModel studentWindowViewModel)
    {
      if (studentWindowViewModel == null)
        throw new ArgumentNullException("studentWindowViewModel");

      _studentWindowViewModel = studentWindowViewModel;

      // Builds the tree from the core's text-list root directory; no filter is installed here,
      // Update sets one.
      _treeViewModel = new FolderTreeView.TreeViewModel<FirstKeysCore.TextLists.TextList>(App.FKCore.TextListRootDir);

      RegisterCommands();
    }

    ~SelectTextListViewModel()
    {
      UnRegisterCommands();
    }
    #endregion // Constructors

    #region Properties
    /*==================================================*/
    public FolderTreeView.TreeViewModel<FirstKeysCore.TextLists.TextList> TreeViewModel
    {
      get { return _treeViewModel; }
    }

    /*==================================================*/
    public string NextImage
    {
      get 
      {
        // The start image appears only when an activity is already chosen, because StartExercise
        // then starts the exercise rather than moving to the activity step.
        if (string.IsNullOrEmpty(_studentWindowViewModel.SelectActivityViewModel.SelectedActivityName))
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
        if (string.IsNullOrEmpty(_studentWindowViewModel.SelectActivityViewModel.SelectedActivityName))
          return App.Localization.GetTranslation(FirstKeysGui.Localization.General.Next);
        else
          return App.Localization.GetTranslation(FirstKeysGui.Localization.General.Start);
      }
    }

    /*==================================================*/
    public string SelectedTextListName
    {
      get 
      {
        // Only an ItemViewModel selection counts; any other node, or none, gives null, whereas
        // SelectedActivityName gives an empty string, so callers use string.IsNullOrEmpty for
        // both.
        if (_treeViewModel.SelectedItem is FolderTreeView.ItemViewModel)
          return _treeViewModel.SelectedItemName;

        return null;
      }
    }
    
    /*==================================================*/
    public string TextListMessage
    {
      get
      {
        // Looked up through the localization service on each read rather than cached.
        return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.TextListMessage);
      }
    }
    /*==================================================*/
    public string SelectTextListPrompt
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.StudentWindow.SelectTextListPrompt);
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
    /*==================================================*/
    public void DeselectTextList()
    {
      // Counterpart of SelectActivityViewModel.DeselectActivity; both StartExercise methods call
      // it after an exercise begins.
      _treeViewModel.SelectedItemName = string.Empty;
    }

    /*==================================================*/
    public void Update()
    {
      // With no activity chosen the filter is removed, so every text list shows; otherwise
      // IncludeTextList hides the lists the activity cannot use. Label and image are refreshed
      // because both depend on the activity choice.
      if (GetSelectedActivity() == null)
        _treeViewModel.IncludeItemInTree = null;
      else
        _treeViewModel.IncludeItemInTree = new FolderTreeView.IncludeItemInTree(IncludeTextList);
      
      OnPropertyChanged("NextLabel");
      OnPropertyChanged("NextImage");
    }
    #endregion // Public interface

    #region Private interface

    bool IncludeTextList(FirstKeysCore.FolderManager.IFolderObject item)
    {
      // Tree objects that are not text lists are excluded.
      FirstKeysCore.TextLists.TextList textList = item as FirstKeysCore.TextLists.TextList;
      if (textList == null)
        return false;
      // A text list whose language info resolves to nothing is hidden even when no activity is
      // chosen.
      if (ExerciseWindow.ExerciseViewModel.GetLanguageInfo(textList.LanguageInfo) == null)
        return false;

      // Read again for each item: if the activity was deselected after Update installed this
      // filter, every list that passes the language check is shown.
      IActivity activity = GetSelectedActivity();
      if (activity == null)
        return true;

      // Hidden when ItemsWithGaps returns 0; any positive count keeps it, the same rule
      // SelectActivityViewModel applies from the other side.
      if (activity.ItemsWithGaps(textList) == 0)
        return false;

      return true;
    }
    
    /*==================================================*/
    private IActivity GetSelectedActivity()
    {
      // Gives null for an empty name or one the core collection lacks, so the indexer below is
      // reached only with a name ContainsName accepted.
      string activityName = _studentWindowViewModel.SelectActivityViewModel.SelectedActivityName;

      if (string.IsNullOrEmpty(activityName))
        return null;

      if (!App.FKCore.Activities.ContainsName(activityName))
        return null;

      return App.FKCore.Activities[activityName];
    }

    void RegisterCommands()
    {
      ErrorLog.WriteEntry("StudentWindow: registering SelectTextListViewModel commands.", System.Diagnostics.EventLogEntryType.Information);
      // StartExercise is enabled only while an ItemViewModel is selected in the tree; Back is
      // always enabled.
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
        FolderTreeView.ItemViewModel itemViewModel = _treeViewModel.SelectedItem as FolderTreeView.ItemViewModel;
        return (itemViewModel != null);
      }
    }
    /*==================================================*/
    public void StartExercise()
    {
      try
      {
        // With no activity the window moves to the activity step, whose StartExercise completes
        // the pair with this text list.
        string selectedActivity = _studentWindowViewModel.SelectActivityViewModel.SelectedActivityName;
        if (string.IsNullOrEmpty(selectedActivity))
        {
          _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectActivity;
        }
        else
        {
          // Both names are read before the two deselect calls clear them; the window then moves to
          // exercise selection.
          _studentWindowViewModel.StartExercise(SelectedTextListName, selectedActivity);
          DeselectTextList();
          _studentWindowViewModel.SelectActivityViewModel.DeselectActivity();
          _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectExercise;
        }
      }
      catch (Exception ex)
      {
        // Exceptions are logged as warnings and not rethrown; steps after the failing one are
        // skipped.
        ErrorLog.WriteEntry("Unhandled exception for StartExercise in SelectTextListViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
      }
    }
    /*==================================================*/
    public void Back()
    {
      try
      {
        // The text-list choice is cleared either way; the window returns to the activity step when
        // an activity is chosen, else to build-exercise.
        DeselectTextList();
        if (!string.IsNullOrEmpty(_studentWindowViewModel.SelectActivityViewModel.SelectedActivityName))
        {
          _studentWindowViewModel.StudentWindowState = StudentWindowState.SelectActivity;
        }
        else
        {
          _studentWindowViewModel.StudentWindowState = StudentWindowState.BuildExercise;
        }
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for Back in SelectTextListViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
      }
    }
    #endregion // Private interface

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

    #region Implement INotifyPropertyChanged interface
    public event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion // Implement INotifyPropertyChanged interface

    #region Private data members

    /// <summary>
    /// Parent view model: the route to the sibling activity view model and owner of the window
    /// state this class changes.
    /// </summary>
    StudentWindowViewModel _studentWindowViewModel;
    readonly VMCommanding.CommandSink _commandSink = new VMCommanding.CommandSink();

    readonly FolderTreeView.TreeViewModel<FirstKeysCore.TextLists.TextList> _treeViewModel;		// View model powering a bindable tree view component.
    #endregion // Private data members
  } // SelectTextListViewModel
}
