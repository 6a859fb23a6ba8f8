/*
 * Backs the list editor. The object is itself the observable collection of text item view models,
 * and WPF's default collection view over it tracks which item is current. SetTextList fills the
 * collection from a core text list and picks a language. Changes to the current item, or to its
 * Text, feed the picture search. Pictures that are clicked or found by a search are written into
 * the current item. A second collection view, over the language list, writes the chosen language
 * back into the text list and the symbol search. The add and delete commands go through a
 * CommandSink registered in the constructor.
 */
namespace FirstKeysGui.ListEditor
{
  using System;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading;
  using System.Windows;
  using System.Windows.Data;
  using System.Windows.Input;

  using FirstKeysGui;
  using FirstKeysCore;
  using FirstKeysCore.TextLists;
  using FirstKeysCore.TextListLanguageInfo;
  using FirstKeysGui.ListEditor.PictureBrowser;
  using FirstKeysGui.ListEditor.SymbolBrowser;
  using FirstKeysGui.Utils;
  using FirstKeysGui.Utils.ImageHelper;
  using VMCommanding;

  /// <summary>
  /// The class is its own item list, so bindings and CollectionViewSource.GetDefaultView(this) both
  /// see the same TextInfoViewModel entries that the overrides below keep subscribed.
  /// </summary>
  public class ListEditorViewModel : ObservableCollection<TextInfoViewModel>, INotifyPropertyChanged, ICommandSink
  {
    // Commands
    public static readonly RoutedCommand AddTextCommand = new RoutedCommand();
    public static readonly RoutedCommand DeleteTextCommand = new RoutedCommand();

    /// <summary>
    /// The core list being edited; null until SetTextList is given one, and the language handler
    /// does nothing while it is null.
    /// </summary>
    private ITextList _textList;

    private string _newItemText = string.Empty;
    private ObservableCollection<LanguageInfoViewModel> _languageList = new ObservableCollection<LanguageInfoViewModel>();

    private SearchViewModel _searchViewModel;

    private PictureBrowserViewModel _pictureBrowserViewModel;


    public ListEditorViewModel()
    {
      // The picture browser and the search both report clicks through the same handler, so either
      // source sets the current item's picture.
      _pictureBrowserViewModel = new PictureBrowserViewModel();
      _pictureBrowserViewModel.PictureClicked += PictureClicked;

      _searchViewModel = new SearchViewModel();
      _searchViewModel.PictureClicked += PictureClicked;
      // SearchComplete is separate from PictureClicked because it only fills items that are still
      // awaiting an image.
      _searchViewModel.SearchComplete += SearchComplete;

      // Each core language becomes a LanguageInfoViewModel; an entry whose constructor throws is
      // logged and skipped, so the list can be shorter than the core list.
      foreach (LanguageInfo languageInfo in App.FKCore.TextListLangInfoList)
      {
        try
        {
          _languageList.Add(new LanguageInfoViewModel(languageInfo.Name));
        }
        catch (Exception ex)
        {
          ErrorLog.WriteEntry("Failed to add culture '" + languageInfo.Name + "'.", ex, EventLogEntryType.Warning);
        }
      }

      // Both handlers hang off the default views, so they fire whenever a bound selector or code
      // moves the current item.
      CollectionViewSource.GetDefaultView(_languageList).CurrentChanged += LanguageList_CurrentChanged;
      CollectionViewSource.GetDefaultView(this).CurrentChanged += this_CurrentChanged;

      RegisterCommands();
    }

    ~ListEditorViewModel()
    {
      // A throw here would end the process from the finalizer thread, so it is only logged.
      if (Count != 0)
        ErrorLog.WriteEntry("You must remove the text list before destructing this object.", EventLogEntryType.Warning);

      // The command registrations and event handlers are released here when the object is
      // collected.
      UnRegisterCommands();

      if (_pictureBrowserViewModel != null)
        _pictureBrowserViewModel.PictureClicked -= PictureClicked;

      if (_searchViewModel != null)
      {
        _searchViewModel.PictureClicked -= PictureClicked;
        _searchViewModel.SearchComplete -= SearchComplete;
      }
    }

    public void SetTextList(ITextList textList)
    {
      // Passing the same list again returns early, so the items and their selection are not
      // rebuilt.
      if (_textList == textList)
        return;

      _textList = textList;
      // Goes through the ClearItems override, which detaches the handler from each old item.
      ClearItems();

      if (_textList != null)
      {
        foreach (ITextInfo textInfo in _textList.Items)
        {
          TextInfoViewModel itemView = new TextInfoViewModel(textInfo);
          itemView.PropertyChanged += TextInfo_PropertyChanged;
          Add(new TextInfoViewModel(textInfo));
        }

        // Selects the first item, which through this_CurrentChanged sets the picture search text
        // to that item's text.
        CollectionViewSource.GetDefaultView(this).MoveCurrentToFirst();
      }

      LanguageInfoViewModel selectedLanguage = null;
      // The list's own language wins, compared case-insensitively through ToLower; for example
      // "EN" matches a LangId of "en".
      if (textList != null && textList.LanguageInfo != null)
        selectedLanguage = _languageList.FirstOrDefault(l => l.LangId.ToLower() == textList.LanguageInfo.ToLower());

      // Fallback: the language whose Name equals the display name of the current thread's culture.
      if (selectedLanguage == null)
        selectedLanguage = _languageList.FirstOrDefault(l => l.Name == Thread.CurrentThread.CurrentCulture.DisplayName);

      // If neither lookup matches, the language view keeps whatever item was current before.
      if (selectedLanguage != null)
        CollectionViewSource.GetDefaultView(_languageList).MoveCurrentTo(selectedLanguage);

      // MoveCurrentTo raises nothing when the language is already the current item.
      LanguageList_CurrentChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// We need an INotifyPropertyChanged implementation on TextInfoViewModel to make sure the UI uses the real reference of the object within the Collection (rather than
    /// its ToString() method). However, this also means there'll be no updates to the UI when the collection changes. So we need to hook up the eventhandlers
    /// in here.
    /// </summary>
    protected override void InsertItem(int index, TextInfoViewModel item)
    {
      // Every item that enters the collection gets the handler, so edits to the current item's
      // text can update the search.
      item.PropertyChanged += TextInfo_PropertyChanged;

      base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
      // Unsubscribes the outgoing item before it leaves, so removed items no longer reach
      // TextInfo_PropertyChanged.
      base[index].PropertyChanged -= TextInfo_PropertyChanged;
      
      base.RemoveItem(index);
    }

    protected override void SetItem(int index, TextInfoViewModel item)
    {
      // A replaced item loses the handler and the new one gains it, keeping one subscription per
      // item in the collection.
      base[index].PropertyChanged -= TextInfo_PropertyChanged;
      item.PropertyChanged += TextInfo_PropertyChanged;
      
      base.SetItem(index, item);
    }

    /// <summary>
    /// Removing items one by one raises a removal notification for each item rather than a single
    /// reset.
    /// </summary>
    protected override void ClearItems()
    {
      // RemoveItem detaches the eventhandlers, so clear by calling it for each item.
      while (Count > 0)
        RemoveItem(0);
    }




    public SearchViewModel SearchViewModel
    {
      get
      {
        return _searchViewModel;
      }
    }

    private string PictureSearchText
    {
      get
      {
        return _searchViewModel.SearchText;
      }
      set
      {
        // Null is turned into an empty string, so the search never receives null.
        if (string.IsNullOrEmpty(value))
          _searchViewModel.SearchText = "";
        else
          _searchViewModel.SearchText = value;
      }
    }

    public PictureBrowserViewModel PictureBrowserViewModel
    {
      get
      {
        return _pictureBrowserViewModel;
      }
    }


    private TextInfoViewModel CurrentItem
    {
      get
      {
        return CollectionViewSource.GetDefaultView(this).CurrentItem as TextInfoViewModel;
      }
      set
      {
        // Position -1 means no current item, which IsItemSelected then reports as false.
        if (value == null)
          CollectionViewSource.GetDefaultView(this).MoveCurrentToPosition(-1);
        else
          CollectionViewSource.GetDefaultView(this).MoveCurrentTo(value);
      }
    }
    public bool IsItemSelected
    {
      get { return CurrentItem != null; }
    }

    public string NewItemText
    {
      get { return _newItemText; }
      set
      {
        if (_newItemText != value)
        {
          _newItemText = value;

          OnPropertyChanged(new PropertyChangedEventArgs("NewItemText"));
          // The "CanAddText" name is raised as well, because whether text can be added depends
          // only on this value.
          OnPropertyChanged(new PropertyChangedEventArgs("CanAddText"));
        }
      }
    }

    public ObservableCollection<LanguageInfoViewModel> LanguageList
    {
      get { return _languageList; }
    }


    /// <summary>
    /// Localized strings.
    /// </summary>
    public string AddItemInstruction
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.AddItem);
      }
    }
    public string AddItemButton
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.AddItemButton);
      }
    }

    public string NoCurrentItemInstruction
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.NoCurrentItem);
      }
    }

    public string ListLanguage
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.Language);
      }
    }

    public string NumberOfItemsText
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.Number);
      }
    }

    public string SymbolsTabLabel
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.SymbolsTab);
      }
    }

    public string GraphicsTabLabel
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.PicturesTab);
      }
    }

    public string WindowTitle
    {
      get
      {
        return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.WindowTitle);
      }
    }

    public string OKButton { get { return App.Localization.GetTranslation(FirstKeysGui.Localization.General.OK); } }
    public string CancelButton { get { return App.Localization.GetTranslation(FirstKeysGui.Localization.General.Cancel); } }

    private void PictureClicked(object sender, PictureClickedEventArgs e)
    {
      try
      {
        TextInfoViewModel itemView = CurrentItem;
        if (itemView == null)
          return;

        // A click with no picture stores a DualImage wrapping null, which clears the current
        // item's picture.
        if (e.Picture != null)
          itemView.SetPicture(e.Picture);
        else
          itemView.SetPicture(new DualImage(null)); // It's ok to set the pic to null
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for PictureClicked in ListEditorViewModel", ex, EventLogEntryType.Warning);
      }
    }

    private void SearchComplete(object sender, PictureClickedEventArgs e)
    {
      try
      {
        if (e.Picture == null)
          return;

        TextInfoViewModel itemView = CurrentItem;

        if (itemView == null)
          return;

        // Check whether this item is awaiting an image, and if it is,
        // set the image from the search
        if (itemView.IsAwaitingImage)
          itemView.SetPicture(e.Picture);
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for SearchComplete in ListEditorViewModel", ex, EventLogEntryType.Warning);
      }
    }

    private void this_CurrentChanged(object sender, EventArgs e)
    {
      try
      {
        TextInfoViewModel itemView = CurrentItem;
        // The search text follows the selection; with nothing selected it is cleared.
        if (itemView == null)
          PictureSearchText = "";
        else
          PictureSearchText = itemView.Text;

        // Raised on every change of current item so that controls bound to IsItemSelected refresh.
        OnPropertyChanged(new PropertyChangedEventArgs("IsItemSelected"));
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for this_CurrentChanged in ListEditorViewModel", ex, EventLogEntryType.Warning);
      }
    }

    private void TextInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        // Only do anything if it's the current textinfo, otherwise ignore the event.
        if (sender != CurrentItem)
          return;

        // Renaming the current item starts a search for its new text.
        if (e.PropertyName == "Text")
          PictureSearchText = ((TextInfoViewModel)sender).Text;
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for TextInfo_PropertyChanged in ListEditorViewModel", ex, EventLogEntryType.Warning);
      }
    }

    private void LanguageList_CurrentChanged(object sender, EventArgs e)
    {
      try
      {
        if (_textList == null)
          return;

        LanguageInfoViewModel selectedViewModel = CollectionViewSource.GetDefaultView(_languageList).CurrentItem as LanguageInfoViewModel;
        if (selectedViewModel != null)
        {
          // The chosen language id is written into the text list, then matched by Name against the
          // core languages to find the name used for symbol search.
          _textList.LanguageInfo = selectedViewModel.LangId;
          var result = App.FKCore.TextListLangInfoList.FirstOrDefault(l => l.Name == selectedViewModel.LangId);
          // With no matching core language, the symbol search keeps its previous language.
          if (result != null)
            _searchViewModel.SetLanguage(result.SymbolSearchName);
        }
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for LanguageList_CurrentChanged in ListEditorViewModel", ex, EventLogEntryType.Warning);
      }
    }


    #region Commanding
    private void RegisterCommands()
    {
      // Each command is registered with a predicate, which enables it, and an action;
      // CanExecuteCommand and ExecuteCommand route to these.
      _commandSink.RegisterCommand(AddTextCommand,
        param => CanAddText(),
        param => AddText());

      _commandSink.RegisterCommand(DeleteTextCommand,
        param => CanDeleteText(),
        param => DeleteText());
    }

    private void UnRegisterCommands()
    {
      if (_commandSink == null)
        return;

      _commandSink.UnregisterCommand(AddTextCommand);
      _commandSink.UnregisterCommand(DeleteTextCommand);
    }

    public bool CanAddText()
    {
      try
      {
        // Adding is possible only when the entry text is neither null nor empty.
        return !string.IsNullOrEmpty(_newItemText);
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for CanAddText in ListEditorViewModel", ex, EventLogEntryType.Warning);
        return false;
      }
    }

    public void AddText()
    {
      try
      {
        ITextInfo textInfo = new FKTextInfo();
        textInfo.Text = _newItemText;
        // One gap flag per character, all false on creation; for "cat" this is three false
        // entries, which UpdateGapList reads by index.
        textInfo.IsGap = new bool[textInfo.Text.Length];
        // The core list gets the entry first, then the view model wraps the same ITextInfo.
        _textList.Items.Add(textInfo);

        TextInfoViewModel itemView = new TextInfoViewModel(textInfo);
        // Marks the new item so the next SearchComplete gives it a picture.
        itemView.IsAwaitingImage = true;
        Add(itemView);

        // Making the new item current sets the search text to its text, which leads to the search
        // whose result SearchComplete applies.
        CollectionViewSource.GetDefaultView(this).MoveCurrentTo(itemView);
        // Cleared last; through the NewItemText setter this also refreshes CanAddText, which
        // disables adding again.
        NewItemText = string.Empty;
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for AddText in ListEditorViewModel", ex, EventLogEntryType.Warning);
      }
    }

    public bool CanDeleteText()
    {
      try
      {
        return IsItemSelected;
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for CanDeleteText in ListEditorViewModel", ex, EventLogEntryType.Warning);
        return false;
      }
    }

    public void DeleteText()
    {
      try
      {
        TextInfoViewModel itemView = CurrentItem;
        if (itemView == null)
          return;

        // Only an item still in the collection is removed; Remove goes through RemoveItem, which
        // detaches its handler.
        if (!Contains(itemView))
          return;

        Remove(itemView);
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for DeleteText in ListEditorViewModel", ex, EventLogEntryType.Warning);
      }
    }

    /// <summary>
    /// ICommandSink members simply forward to the shared CommandSink.
    /// </summary>
    public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
    {
      return _commandSink.CanExecuteCommand(command, parameter, out handled);
    }

    public void ExecuteCommand(ICommand command, object parameter, out bool handled)
    {
      _commandSink.ExecuteCommand(command, parameter, out handled);
    }
    #endregion
    #region Backing variables
    /// <summary>
    /// A field initializer runs before the constructor body, so the sink exists when
    /// RegisterCommands is called.
    /// </summary>
    private readonly CommandSink _commandSink = new CommandSink();
    #endregion
  }
}
