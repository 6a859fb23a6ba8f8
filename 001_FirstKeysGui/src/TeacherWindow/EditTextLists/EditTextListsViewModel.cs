/*
 * Backs the pane where text lists and their folders are edited. It wraps a tree view model over
 * the core's text-list root directory and re-publishes its selection as flags and detail view
 * models for binding. It also turns the tree's drag-reorder events into moves between folders. The
 * tree's selected name is the shared state: a list is addressed as "folder\list" and a folder by
 * its bare name. The command handlers, registered once in the constructor, all read that name.
 * They prompt with InputBox or MessageBox, change the folder through AFolder methods, and then
 * write a new name back so the tree follows the result. Failures are logged through ErrorLog and
 * usually shown as a localized message box instead of being thrown to the caller.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using FirstKeysCore;
using FirstKeysCore.FolderManager;
using FirstKeysCore.TextLists;

using VMCommanding;

using FirstKeysGui.ListEditor;
using FirstKeysGui.Localization;
using FirstKeysGui.Utils.InputBox;
using FirstKeysGui.Utils;
using FirstKeysGui.FolderTreeView;
using FirstKeysGui.TeacherWindow.EditTextLists.TextListDetail;
using FirstKeysGui.TeacherWindow.EditTextLists.FolderDetail;

namespace FirstKeysGui.TeacherWindow.EditTextLists
{
	/// <summary>
	/// View model combines many of the classes needed for setting up and managing the edit textlist pane of the teacher window.
	/// </summary>
	public class EditTextListsViewModel : ICommandSink, INotifyPropertyChanged
	{
		#region Member Data
		/// <summary>
		/// Holds the tree over the text-list root; its SelectedItem and SelectedItemName are the
		/// only record of what the user is working on, and every command reads them.
		/// </summary>
		TreeViewModel<TextList> _treeViewModel;
		#endregion

		#region Construction / Destruction
		/// <summary>
		/// The tree is built first, then its events are hooked and the commands registered, because
		/// the CanExecute predicates and handlers all query the tree.
		/// </summary>
		public EditTextListsViewModel() :
			base()
		{
			// show both folders and items
			_treeViewModel = new TreeViewModel<TextList>(App.FKCore.TextListRootDir);

			// allow reordering
			_treeViewModel.AllowReorder = true;
			// The SelectionChanged handler re-raises change notifications for every
			// selection-dependent property, so the detail panes and enabled commands follow the
			// tree.
			_treeViewModel.SelectionChanged += new EventHandler(SelectionChanged);
			_treeViewModel.ReorderItems += new ReorderItemsEventHandler(ReorderItems);
			RegisterCommands();
		}

		/// <summary>
		/// Finalizer that undoes the constructor's wiring: removes the command registrations from
		/// the sink and detaches both tree events.
		/// </summary>
		~EditTextListsViewModel()
		{
			UnRegisterCommands();
			if (_treeViewModel != null)
			{
				// A freshly created delegate removes the earlier subscription because delegates
				// with the same target and method compare equal.
				_treeViewModel.SelectionChanged -= new EventHandler(SelectionChanged);
				_treeViewModel.ReorderItems -= new ReorderItemsEventHandler(ReorderItems);
			}
		}
		#endregion

		#region Public Interface

		#region ViewModels to Support Subviews

		/// <summary>
		/// Exposed for binding the tree view; the same instance lives for the life of this view
		/// model.
		/// </summary>
		public TreeViewModel<TextList> TextListTreeViewModel
		{
			get
			{
				return _treeViewModel;
			}
		}

		/// <summary>
		/// Returns a ListDetailViewmodel based on what is currently selected.
		/// </summary>
		public ListViewModel SelectedTextListDetail
		{
			get
			{
				// The selected name is passed as a path to the helper; a null result leaves the
				// list detail pane empty. Each read builds a new ListViewModel, so every
				// notification gives the view a fresh instance.
				string path = _treeViewModel.SelectedItemName;
				ITextList textList = TextListHelper.GetTextList(path);
				if (textList == null)
					return null;
				return new ListViewModel(path, textList);
			}
		}

		/// <summary>
		/// Returns a folder detail viewmodel if a folder is currently selected.
		/// </summary>
		public FolderDetail.FolderViewModel SelectedFolderDetail
		{
			get
			{
				// Returns null unless a folder node is selected; like the list detail, a new view
				// model is created on every read.
				if (!IsFolderSelected)
					return null;
				return new FolderDetail.FolderViewModel(_treeViewModel.SelectedItemName);
			}
		}

		#endregion

		#region Properties

		public bool IsListSelected
		{
			get
			{
				// A list node in the tree is an ItemViewModel, so this type test is what separates
				// lists from folders.
				return _treeViewModel.SelectedItem is ItemViewModel;
			}
		}

		public bool IsNothingSelected
		{
			get
			{
				return _treeViewModel.SelectedItem == null;
			}
		}

		public bool IsFolderSelected
		{
			get
			{
				// Qualified with FolderTreeView because FolderDetail also has a class named
				// FolderViewModel; this tests for the tree node type, not the detail pane type.
				return _treeViewModel.SelectedItem is FolderTreeView.FolderViewModel;
			}
		}

		public string NewFolderButton
		{
			get
			{
				// Button and prompt texts are looked up in the current localization on every get.
				return App.Localization.GetTranslation(Localization.TeacherWindow.NewFolderButton);
			}
		}

		public string NewTextListButton
		{
			get
			{
				return App.Localization.GetTranslation(Localization.TeacherWindow.NewTextListButton);
			}
		}

		public string ChooseTextListPrompt
		{
			get
			{
				return App.Localization.GetTranslation(Localization.TeacherWindow.ChooseTextListPrompt);
			}
		}

		#endregion

        // disable-once FxCopRule.AvoidUnsealedExternallyVisibleFieldsRule
        public static readonly RoutedCommand CreateListCommand = new RoutedCommand();
        /// <summary>
        /// Static routed commands shared by all instances; each instance attaches its own
        /// CanExecute and Execute logic to them in RegisterCommands.
        /// </summary>
        public static readonly RoutedCommand RenameListCommand = new RoutedCommand();
        public static readonly RoutedCommand CopyListCommand = new RoutedCommand();
        public static readonly RoutedCommand EditListCommand = new RoutedCommand();
        public static readonly RoutedCommand DeleteListCommand = new RoutedCommand();

        public static readonly RoutedCommand CreateFolderCommand = new RoutedCommand();
        public static readonly RoutedCommand RenameFolderCommand = new RoutedCommand();
        public static readonly RoutedCommand DeleteFolderCommand = new RoutedCommand();
		#endregion

		#region Event handlers

		/// <summary>
		/// Called by the tree when its selection changes; raises PropertyChanged for every property
		/// derived from the selection.
		/// </summary>
		private void SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				OnPropertyChanged("SelectedTextListDetail");
				OnPropertyChanged("SelectedFolderDetail");
				OnPropertyChanged("IsListSelected");
				OnPropertyChanged("IsFolderSelected");
				OnPropertyChanged("IsNothingSelected");
			}
			catch (Exception ex)
			{
				// Exceptions thrown by bindings during the refresh are logged as warnings and
				// swallowed.
				ErrorLog.WriteEntry("Unhandled exception for SelectionChanged in EditTextListsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Moves the dragged text list from its source folder to the target folder.
		/// </summary>
		private void ReorderItems(object sender, ReorderItemsEventArgs e)
		{
			try
			{
				// A drag in the tree reports the source folder, the dragged item name and the
				// target folder; these map straight onto a move.
				MoveTextList(e.SourceFolder, e.SourceItem, e.DestinationFolder);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for ReorderItems in EditTextListsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Moves one list between folders and then selects it in its new place. For example, moving
		/// "Animals" from "Basics" to "Review" selects "Review\Animals". If the target folder
		/// already holds a list with that name, it returns without moving anything.
		/// </summary>
		private void MoveTextList(string sourceFolder, string textListName, string destFolder)
		{
			try
			{
				if (App.FKCore.TextListRootDir[destFolder].ContainsName(textListName))
					return;
				// The list is looked up by folder and then by name through the root's indexers;
				// the source folder performs the move into the target folder object.
				TextList tl = App.FKCore.TextListRootDir[sourceFolder][textListName];
				App.FKCore.TextListRootDir[sourceFolder].Move(tl, App.FKCore.TextListRootDir[destFolder]);
				_treeViewModel.SelectedItemName = destFolder + '\\' + textListName;
			}
			catch (Exception ex)
			{
				// Any failure in the lookup or the move is logged only; the user sees no message,
				// and the tree keeps its selection.
				ErrorLog.WriteEntry("Failed to reorder items.", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}
		#endregion
		
		#region Commands

		private void RegisterCommands()
		{
			// Each command gets a CanExecute predicate and an action; the parameter is ignored.
			// Create-folder is always enabled. Create-list needs any selection, since the target
			// folder comes from it. The other list and folder commands need a node of their own
			// kind selected.
			_commandSink.RegisterCommand(CreateListCommand, param => { return CanCreateList(); }, param => { CreateList(); });
			_commandSink.RegisterCommand(RenameListCommand, param => { return IsListSelected; }, param => { RenameList(); });
			_commandSink.RegisterCommand(EditListCommand, param => { return IsListSelected; }, param => { EditList(); });
			_commandSink.RegisterCommand(CopyListCommand, param => { return IsListSelected; }, param => { CopyList(); });
			_commandSink.RegisterCommand(DeleteListCommand, param => { return IsListSelected; }, param => { DeleteList(); });
			_commandSink.RegisterCommand(CreateFolderCommand, param => { return true; }, param => { CreateFolder(); });
			_commandSink.RegisterCommand(RenameFolderCommand, param => { return IsFolderSelected; }, param => { RenameFolder(); });
			_commandSink.RegisterCommand(DeleteFolderCommand, param => { return IsFolderSelected; }, param => { DeleteFolder(); });
		}

		private void UnRegisterCommands()
		{
			// Guards the unregistration that the finalizer runs.
			if (_commandSink == null)
				return;
			_commandSink.UnregisterCommand(CreateListCommand);
			_commandSink.UnregisterCommand(RenameListCommand);
			_commandSink.UnregisterCommand(EditListCommand);
			_commandSink.UnregisterCommand(CopyListCommand);
			_commandSink.UnregisterCommand(DeleteListCommand);
			_commandSink.UnregisterCommand(CreateFolderCommand);
			_commandSink.UnregisterCommand(RenameFolderCommand);
			_commandSink.UnregisterCommand(DeleteFolderCommand);
		}

        /// <summary>
        /// Can a new list be created. It can only be created if there is a currently selected list or
        /// folder.
        /// </summary>
        /// <returns></returns>
        public bool CanCreateList()
        {
        	// True when either a folder or a list is selected; any exception disables the command
        	// rather than escaping into command routing.
        	try
        	{
        		return !IsNothingSelected;
        	}
        	catch (Exception ex)
        	{
        		ErrorLog.WriteEntry("Unhandled exception for CanCreateList in EditTextListsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
				return false;
        	}
        }

        /// <summary>
        /// Create a new list. Get the name from the user and then show the list editor.
        /// </summary>
        public void CreateList()
        {
        	// prompt for the name, create the list then edit it
        	try
        	{
        		// store original items
        		string originalSelectedItemName = _treeViewModel.SelectedItemName;
				// The localized default name is passed by ref, so the dialog shows it and returns
				// whatever the user typed in the same variable.
				string initialName = App.Localization.GetTranslation(TextLists.NewTextListDefault);
				if (InputBox.ShowDialog(App.Localization.GetTranslation(TextLists.NewTextListPrompt),
										App.Localization.GetTranslation(TextLists.NewTextListTitle),
										ref initialName) != System.Windows.Forms.DialogResult.OK)
					return;

				// find the actual folder path if a specific textlist is selected and not just the folder
				string folderPath = originalSelectedItemName;
				// A selected list gives "folder\list", and only the text before the first
				// backslash is kept. For example, "Basics\Animals" becomes "Basics", while a
				// selected folder "Basics" is used as it is.
				if (folderPath.Contains('\\'))
					folderPath = folderPath.Split('\\')[0];

				// make sure new list has a valid name
				AFolder<TextList> folder = App.FKCore.TextListRootDir[folderPath];
				// The name is checked by the target folder, so the rules (characters, clashes) are
				// those of that folder.
				if (!folder.IsNameValid(initialName))
				{
					MessageBox.Show(App.Localization.GetTranslation(General.InvalidNamePrompt),
						            App.Localization.GetTranslation(Errors.ErrorMessageTitle),
						            MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// create a new textlist with the given name
				TextList list = folder.CreateNew();
				list.Name = initialName;
				list.FolderName = folder.Name;

				// and save new text list to central location
				folder.Add(list);

				// select the new list in the UI
				_treeViewModel.SelectedItemName = string.Format(@"{0}\{1}", folderPath, list.Name);

				// now edit the list right away
				if (!EditList())
				{
					// could not edit the new list, so delete it
					try
					{
						// EditList returns false both when the user cancels the editor and on any
						// failure, so in either case the new list is removed.
						folder.Remove(list);
					}
					catch (Exception ex1)
					{
						ErrorLog.WriteEntry("Unable to delete unwanted text list.", ex1, System.Diagnostics.EventLogEntryType.Error);
						MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCreatingTextList),
						                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
						                MessageBoxButton.OK, MessageBoxImage.Hand);
						// If the removal fails, the new list stays in the folder and stays
						// selected; the earlier selection is not restored.
						return;
					}

					// reselect original name
					_treeViewModel.SelectedItemName = originalSelectedItemName;
				}
        	}
        	catch (Exception ex)
        	{
        		ErrorLog.WriteEntry("Unable to create the Text List.", ex, System.Diagnostics.EventLogEntryType.Error);
        		MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCreatingTextList),
        		                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
        		                MessageBoxButton.OK, MessageBoxImage.Hand);
        	}
		}

        /// <summary>
        /// Rename the currently selected list.
        /// </summary>
        public void RenameList()
        {
        	try
        	{
				// get text list
				string name, folder;
				// Splits the selected "folder\list" name into its folder part and list name.
				TextListHelper.SplitName(_treeViewModel.SelectedItemName, out folder, out name);
				AFolder<TextList> afolder = App.FKCore.TextListRootDir[folder];

				// prompt to rename
				string newName = name;
				if (InputBox.ShowDialog(App.Localization.GetTranslation(TextLists.RenameTextListPrompt),
				                        App.Localization.GetTranslation(TextLists.RenameTextListTitle),
				                        ref newName) != System.Windows.Forms.DialogResult.OK)
					return;
				// exit silently if user entered same name
				if (newName == name)
					return;
				// The unchanged-name check above runs first, so re-entering the current name ends
				// quietly without reaching validation.
				if (!afolder.IsNameValid(newName))
				{
					MessageBox.Show(
						App.Localization.GetTranslation(General.InvalidNamePrompt),
						App.Localization.GetTranslation(General.InvalidNameTitle));
					return;
				}
				try
				{
					// perform the update
					TextList list = afolder[name];
					// The rename goes through the folder so its collection and storage stay in
					// step; any failure is shown as a rename error and the selection is left
					// alone.
					afolder.Rename(list, newName);
				}
				catch (Exception ex)
				{
					ErrorLog.WriteEntry("Unable to rename Text List.", ex, System.Diagnostics.EventLogEntryType.Error);

					MessageBox.Show(
						App.Localization.GetTranslation(Errors.ErrorRenamingTextList),
						App.Localization.GetTranslation(Errors.ErrorMessageTitle),
		                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// Reselects the list under its new name so the tree and detail pane follow the
				// rename.
				_treeViewModel.SelectedItemName = folder + '\\' + newName;
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for RenameList in EditTextListsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}

        /// <summary>
        /// Make a copy of the currently selected list.
        /// </summary>
        public void CopyList()
        {
        	try
        	{
        		// get text list
        		string name, folder;
				TextListHelper.SplitName(_treeViewModel.SelectedItemName, out folder, out name);
				AFolder<TextList> afolder = App.FKCore.TextListRootDir[folder];

				// prompt to rename
				string newName = name;
				if (InputBox.ShowDialog(App.Localization.GetTranslation(TextLists.CopyTextListPrompt),
				                        App.Localization.GetTranslation(TextLists.CopyTextListTitle),
				                        ref newName) != System.Windows.Forms.DialogResult.OK)
					return;
				// exit silently if user entered the same name
				if (newName == name)
					return;
				if (!afolder.IsNameValid(newName))
				{
					MessageBox.Show(
						App.Localization.GetTranslation(General.InvalidNamePrompt),
						App.Localization.GetTranslation(General.InvalidNameTitle));
					return;
				}
				try
				{
					// perform the update
					TextList list = afolder[name];

					// The copy is made by the same folder, renamed, and then added. The same-name
					// check earlier means the copy's name always differs from its source.
					TextList copyList = afolder.Duplicate(list);
					copyList.Name = newName;

					// and save new text list
					afolder.Add(copyList);
				}
				catch (Exception ex)
				{
					ErrorLog.WriteEntry("Unable to copy Text List.", ex, System.Diagnostics.EventLogEntryType.Error);
					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCopyingTextList),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// Selects the new copy, not the source list.
				_treeViewModel.SelectedItemName = folder + '\\' + newName;
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for CopyList in EditTextListsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}

        /// <summary>
        /// Edit the currently selected list.
        /// </summary>
        public bool EditList()
        {
			try
			{
				// get text list
				string listName, folderName;
				TextListHelper.SplitName(_treeViewModel.SelectedItemName, out folderName, out listName);
				// Edits the list named by the current selection; the result is kept so it can be
				// returned after the refresh below.
				bool result = EditTextList(folderName, listName);

				// refresh the display
				_treeViewModel.SelectedItemName = string.Empty;
				_treeViewModel.SelectedItemName = folderName + "\\" + listName;
				return result;
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for EditList in EditTextListsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
				return false;
			}
		}

        /// <summary>
        /// Edit the given text list. This function can be called from anywhere and should
        /// gracefully handle exceptions.
        /// </summary>
        /// <param name="path">The folder path to the text list.</param>
        /// <param name="name">The name of the text list.</param>
        /// <returns>True on successful edit.</returns>
		public static bool EditTextList(string path, string name)
		{
			// get the original text list
			TextList textList = null;
			try
			{
				// Any exception from the two indexer lookups is reported as the list not being
				// found.
				textList = App.FKCore.TextListRootDir[path][name];
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("The specified text list was not found: \"" + path + "\\" + name + "\"", ex, System.Diagnostics.EventLogEntryType.Warning);
				MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorEditingTextList),
				                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
				                MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			// get a copy of text list
			TextList textListCopy = null;
			try
			{
				// Edits go to this duplicate; the original stays in the folder until Replace swaps
				// it out.
				textListCopy = App.FKCore.TextListRootDir[path].Duplicate(textList);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unable to duplicate text list for editing.", ex, System.Diagnostics.EventLogEntryType.Warning);
				MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorEditingTextList),
				                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
				                MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			// create list VM
			ListEditorViewModel lstEditorVM = null;
			try
			{
				lstEditorVM = new ListEditorViewModel();
				// The editor view model is loaded from the copy, not from the stored list.
				lstEditorVM.SetTextList(textListCopy);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unable to load the text list editor viewmodel.", ex, System.Diagnostics.EventLogEntryType.Error);
				MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorEditingTextList),
				                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
				                MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			// create list view and bind to the VM
			ListEditorWindow lstEditorWindow = null;
			try
			{
				lstEditorWindow = new ListEditorWindow();
				lstEditorWindow.DataContext = lstEditorVM;
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unable to create Text List Editor window.", ex, System.Diagnostics.EventLogEntryType.Error);
				MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorEditingTextList),
				                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
				                MessageBoxButton.OK, MessageBoxImage.Hand);
				// The view model already holds the copy at this point, so it is detached before
				// the early return.
				lstEditorVM.SetTextList(null);
				return false;
			}

			// display the list editor in a dialog
			bool bResult = false;
			try
			{
				// ShowDialog returns a nullable bool; only an explicit true counts as confirmed,
				// and false or null leaves the stored list unchanged.
				bResult = lstEditorWindow.ShowDialog() == true;
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unable to display Text List Editor window.", ex, System.Diagnostics.EventLogEntryType.Error);
				MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorEditingTextList),
				                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
				                MessageBoxButton.OK, MessageBoxImage.Hand);
				lstEditorVM.SetTextList(null);
				return false;
			}

			// get the result of the edits and save them
			if (bResult)
			{
				// move edited data from VM to text list
				textListCopy.Items.Clear();
				// The copy's items were cleared first, so they are rebuilt entirely from the
				// editor's rows in the order the view model enumerates them.
				foreach (TextInfoViewModel ti in lstEditorVM)
				{
					textListCopy.Items.Add(ti.TextInfo);
				}

				// release vm to lost memory
				lstEditorVM.SetTextList(null);

				// Debug.Assert(false) stops only debug builds when the copy's name differs from
				// the original; the save below goes ahead either way.
				if (textList.Name != textListCopy.Name)
				{
					System.Diagnostics.Debug.Assert(false);
				}

				// save TextList VM to TextList
				try
				{
					// The folder swaps the original entry for the edited copy; a failure here
					// returns false, which also makes CreateList discard a brand-new list.
					App.FKCore.TextListRootDir[path].Replace(textList, textListCopy);
				}
				catch (Exception ex)
				{
					ErrorLog.WriteEntry("Unable to save text list.", ex, System.Diagnostics.EventLogEntryType.Warning);

					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorEditingTextList),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return false;
				}
			}
			else
			{
				// release vm to prevent memory leak
				lstEditorVM.SetTextList(null);
			}

			// Detaches the view model from the window before closing it.
			lstEditorWindow.DataContext = null;
			lstEditorWindow.Close();
			lstEditorWindow = null;
			// True only when the dialog was confirmed and the save succeeded.
			return bResult;
		}

        /// <summary>
        /// Delete the currently selected list.
        /// </summary>
        public void DeleteList()
        {
			try
			{
				// get text list
				string name, folder;
				// The list name taken from the selection is also placed into the confirmation
				// prompt; answering anything but Yes ends the method without change.
				TextListHelper.SplitName(_treeViewModel.SelectedItemName, out folder, out name);

				// delete after confirming deletion
				if (MessageBox.Show(App.Localization.GetTranslation(TextLists.DeleteTextListPrompt, new object[] { name }),
				                    App.Localization.GetTranslation(TextLists.DeleteTextListTitle),
				                    MessageBoxButton.YesNo,
				                    MessageBoxImage.Question) != MessageBoxResult.Yes)
					return;

				// get folder
				AFolder<TextList> afolder = App.FKCore.TextListRootDir[folder];
				// Three checks in turn: the folder exists, the folder contains the name, and the
				// lookup returns an object. Each failure logs a distinct warning but shows the
				// same delete error to the user.
				if (afolder == null)
				{
					ErrorLog.WriteEntry("Unable to load the Text List.  Could not locate text list folder: \"" + folder + "\".", System.Diagnostics.EventLogEntryType.Warning);
					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorDeletingTextList),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// make sure textList exists
				if (!afolder.ContainsName(name))
				{
					ErrorLog.WriteEntry("The specified text list was not found: \"" + folder + "\\" + name + "\"", System.Diagnostics.EventLogEntryType.Warning);
					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorDeletingTextList),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// get item to delete
				TextList tl = afolder[name];
				if (tl == null)
				{
					ErrorLog.WriteEntry("Unable to locate the text list: \"" + folder + "\\" + name + "\"", System.Diagnostics.EventLogEntryType.Warning);
					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorDeletingTextList),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// Unlike create, rename and copy, no new selection is set after removal; the
				// tree's own handling decides what stays selected.
				try
				{
					// actually delete the text list
					afolder.Remove(tl);
				}
				catch (Exception ex)
				{
					ErrorLog.WriteEntry("Unable to delete the Text List.", ex, System.Diagnostics.EventLogEntryType.Error);
					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorDeletingTextList),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for DeleteList in EditTextListsViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}

        /// <summary>
        /// Create a new folder.
        /// </summary>
        public void CreateFolder()
        {
        	// get the folder name and verify it has no invalid characters
        	try
        	{
        		// Folders are created directly under the text-list root, and the name is validated
        		// by the root rather than by any folder.
        		string name = App.Localization.GetTranslation(Folders.NewFolderDefault);
				if (InputBox.ShowDialog(App.Localization.GetTranslation(Folders.NewFolderPrompt),
				                        App.Localization.GetTranslation(Folders.NewFolderTitle), ref name) != System.Windows.Forms.DialogResult.OK)
					return;
				// An invalid name shows a prompt and ends the method; the dialog is not shown
				// again.
				if (!App.FKCore.TextListRootDir.IsNameValid(name))
				{
					MessageBox.Show(App.Localization.GetTranslation(General.InvalidNamePrompt),
					                App.Localization.GetTranslation(General.InvalidNameTitle));
					return;
				}

				// add the new folder
				App.FKCore.TextListRootDir.CreateNew(name);

				// select it
				_treeViewModel.SelectedItemName = name;
        	}
        	catch (Exception ex)
        	{
        		ErrorLog.WriteEntry("Error when creating a new text list folder.", ex, System.Diagnostics.EventLogEntryType.Warning);
        		MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorCreatingFolder),
        		                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
        		                MessageBoxButton.OK, MessageBoxImage.Hand);
        	}
		}

        /// <summary>
        /// Rename the currently selected folder.
        /// </summary>
        public void RenameFolder()
        {
			// get folder name
        	string name = _treeViewModel.SelectedItemName;
        	// The selected name is read outside the try so the catch can include it in the log
        	// entry.
        	try
        	{
				// get AFolder reference
				AFolder<TextList> folder = App.FKCore.TextListRootDir[name];
				if (folder == null)
				{
					ErrorLog.WriteEntry("Could not locate the textlist folder: " + name, System.Diagnostics.EventLogEntryType.Warning);
					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorRenamingFolder),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// The dialog starts from the folder object's Name. Unlike RenameList, an unchanged
				// name is not filtered out; it goes on to IsNameValid and Rename.
				string newName = folder.Name;
				if (InputBox.ShowDialog(App.Localization.GetTranslation(Folders.RenameFolderPrompt),
				                        App.Localization.GetTranslation(Folders.RenameFolderTitle),
				                        ref newName) != System.Windows.Forms.DialogResult.OK)
					return;
				// Validation is done by the root directory, since folder names must fit among the
				// root's children.
				if (!App.FKCore.TextListRootDir.IsNameValid(newName))
				{
					MessageBox.Show(App.Localization.GetTranslation(General.InvalidNamePrompt),
					                App.Localization.GetTranslation(General.InvalidNameTitle));
					return;
				}

				// rename the folder
				App.FKCore.TextListRootDir.Rename(folder, newName);

				// select the new folder
				_treeViewModel.SelectedItemName = newName;
        	}
        	catch (Exception ex)
        	{
        		ErrorLog.WriteEntry("Could not rename the textlist folder: " + name, ex, System.Diagnostics.EventLogEntryType.Warning);
        		MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorRenamingFolder),
        		                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
        		                MessageBoxButton.OK, MessageBoxImage.Hand);
        	}
		}

        /// <summary>
        /// Delete the currently selected folder.
        /// </summary>
        public void DeleteFolder()
        {
        	// Confirmation comes before the try, with the folder name placed into the prompt.
        	string name = _treeViewModel.SelectedItemName;
			if (MessageBox.Show(App.Localization.GetTranslation(Folders.DeleteFolderPrompt, new object[] { name }),
			                    App.Localization.GetTranslation(Folders.DeleteFolderTitle),
			                    MessageBoxButton.YesNo,
			                    MessageBoxImage.Question) != MessageBoxResult.Yes)
				return;

			// delete
			try
			{
				// get AFolder reference
				AFolder<TextList> folder = App.FKCore.TextListRootDir[name];
				// A null lookup result is logged and reported with the same delete error as an
				// exception.
				if (folder == null)
				{
					ErrorLog.WriteEntry("Could not delete the textlist folder: " + name, System.Diagnostics.EventLogEntryType.Warning);
					MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorDeletingFolder),
					                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
					                MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}

				// remove it
				App.FKCore.TextListRootDir.Remove(folder);
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Could not delete the textlist folder: " + name, ex, System.Diagnostics.EventLogEntryType.Warning);
				MessageBox.Show(App.Localization.GetTranslation(Errors.ErrorDeletingFolder),
				                App.Localization.GetTranslation(Errors.ErrorMessageTitle),
				                MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		#endregion

		#region ICommandSink Members

		/// <summary>
		/// Stores the command-to-handler table; as a field initializer it exists before the
		/// constructor body calls RegisterCommands.
		/// </summary>
		private readonly CommandSink _commandSink = new CommandSink();
        /// <summary>
        /// Passes command routing to the sink; handled reports whether this view model had a
        /// registration for the command.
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

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a subscriber exists, because invoking a null event
        /// field would throw.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
	}
}
