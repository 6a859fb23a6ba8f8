using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Windows.Input;
using FirstKeysCore;
using FirstKeysGui.Localization;
using FirstKeysGui.Utils.ImageHelper;
using FirstKeysCore.FolderList;
using VMCommanding;

namespace FirstKeysGui.ListEditor.PictureBrowser
{
	/// <summary>
	/// Model for a collection of search result view models.
	/// </summary>
	public class PictureBrowserViewModel : ObservableCollection<IResultViewModel>, ICommandSink
	{
		#region Fields

		/// <summary>
		/// Placeholder for the current folder path.
		/// </summary>
		private string _currentFolder;

		/// <summary>
		/// Placeholder for whether or not the current browser listing is valid.
		/// </summary>
		private bool _listingInvalid;
		#endregion
		#region Properties

		/// <summary>
		/// Gets the folder result model for "my pictures".
		/// </summary>
		public FolderResultViewModel MyPicturesFolder
		{
			get
			{
				// Each read builds a new folder result from the folder list, so no two bindings
				// share an instance.
				String path = App.FolderList[FirstKeysFolderIds.UserPictures];
				return new FolderResultViewModel(path, App.Localization.GetTranslation(TextLists.MyPicturesFolder));
			}
		}

		/// <summary>
		/// Gets the folder result model for "shared pictures".
		/// </summary>
		public FolderResultViewModel SharedPicturesFolder
		{
			get
			{
				String path = App.FolderList[FirstKeysFolderIds.SharedPictures];
				return new FolderResultViewModel(path, App.Localization.GetTranslation(TextLists.SharedPicturesFolder));
			}
		}

		/// <summary>
		/// Gets the folder result model for "alvenia pictures".
		/// </summary>
		public FolderResultViewModel AlveniaPicturesFolder
		{
			get
			{
				String path = App.FolderList[FirstKeysFolderIds.AlveniaPictures];
				return new FolderResultViewModel(path, App.Localization.GetTranslation(TextLists.AlveniaPicturesFolder));
			}
		}

		/// <summary>
		/// Sets the current folder path for the browse
		/// view.
		/// </summary>
		public string CurrentFolder
		{
			// Write-only. Setting the same path again does nothing; a new path marks the listing
			// invalid under the lock, then RefreshListing starts the worker or cancels the running
			// one.
			set
			{
				if (!Object.Equals(_currentFolder, value))
				{
					lock (_threadLock)
					{
						_currentFolder = value;
						_listingInvalid = true;
					}
					RefreshListing();
				}
			}
		}
		#endregion

		#region Constructors / Destructor

		/// <summary>
		/// Creates an initialized picture browser view model.
		/// </summary>
		public PictureBrowserViewModel()
		{
			// Order matters: the worker must exist before CurrentFolder is set, because the setter
			// calls RefreshListing, which uses _browseWorker.
			RegisterCommands();
			CreateBrowseWorker();
			// If this special folder is empty or missing, the first listing shows the ready drives
			// instead.
			CurrentFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
		}

		/// <summary>
		/// Cleans up the picture browser.
		/// </summary>
		~PictureBrowserViewModel()
		{
			UnRegisterCommands();
			DestroyBrowseWorker();
		}
		#endregion

		#region Thread Primitives

		/// <summary>
		/// Placeholder for the browse background worker.
		/// </summary>
		private System.ComponentModel.BackgroundWorker _browseWorker;
		
		/// <summary>
		/// An object used as a primitive to ensure thread safety.
		/// </summary>
		private Object _threadLock = new Object();
		#endregion
		#region Picture Clicked Event
		
		/// <summary>
		/// Occurs when a picture is clicked from the browser.
		/// </summary>
		public event PictureClickedHandler PictureClicked;

		/// <summary>
		/// When a picture has been selected, raises the <see cref="PictureClicked"/> event
		/// for the picture browser.
		/// </summary>
		/// <param name="picture">Picture associated with the event.</param>
		private void OnPictureClicked(DualImage picture)
		{
			if (this.PictureClicked != null)
			{
				this.PictureClicked(this, new PictureClickedEventArgs(picture));
			}
		}
		#endregion
		#region Local Logic
		
		/// <summary>
		/// Contains the logic for refreshing the listing in the ObservableCollection.
		/// </summary>
		private void RefreshListing()
		{
			// Only one run at a time is possible. A cancelled run completes with Cancelled set,
			// and the completion handler restarts the worker, which then sees the invalid listing
			// and rebuilds it.
			if (_browseWorker.IsBusy)
			{
				// Cancel the worker... it will restart itself.
				_browseWorker.CancelAsync();
				return;
			}
			// If it is not running, start it at the beginning.
			_browseWorker.RunWorkerAsync();
		}
		
		/// <summary>
		/// Contains the logic for (re)creating the browse background worker.
		/// </summary>
		private void CreateBrowseWorker()
		{
			// Create it if necessary.
			if (_browseWorker == null)
			{
				_browseWorker = new System.ComponentModel.BackgroundWorker();
				// Required for CancelAsync; without it CancelAsync throws
				// InvalidOperationException.
				_browseWorker.WorkerSupportsCancellation = true;
				_browseWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(browseWorker_DoWork);
				_browseWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(browseWorker_RunWorkerCompleted);
			}
		}
		
		/// <summary>
		/// Contains the logic for destroying the browse background worker.
		/// </summary>
		private void DestroyBrowseWorker()
		{
			if (_browseWorker != null)
			{
				// Clean up the worker.
				_browseWorker.CancelAsync();
				// Removing with a new delegate works because delegate equality compares target and
				// method.
				_browseWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(browseWorker_DoWork);
				_browseWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(browseWorker_RunWorkerCompleted);
				_browseWorker = null;
			}
		}
		#endregion
		#region Event Handlers

		/// <summary>
		/// Method to handle the browse background worker's DoWork event.
		/// </summary>
		/// <param name="sender">Object that invoked the event.</param>
		/// <param name="e">Arguments detailing the event.</param>
		private void browseWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Each run does one step: either rebuild the whole listing or load one unloaded
			// picture. The completion handler restarts the worker after each step, so thumbnails
			// load one at a time.
			try
			{
				List<IResultViewModel> absoluteBrowse;
				if (_listingInvalid)
				{
					// Resize the collection for the new path
					absoluteBrowse = new List<IResultViewModel>();
					// The list is set as the result before it is filled, so an error logged
					// partway still hands back the entries built so far.
					e.Result = absoluteBrowse;

					// Handle empty path by listing the available drives
					if (!Directory.Exists(_currentFolder))
					{
						foreach (DriveInfo info in DriveInfo.GetDrives())
						{
							if (info.IsReady)
							{
								absoluteBrowse.Add(new FolderResultViewModel(info.RootDirectory.FullName, info.RootDirectory.FullName));
							}
						}
					}
					else
					{
						// Create the current directory info as the browse target
						DirectoryInfo targetFolder = new DirectoryInfo(_currentFolder);

						// Add the parent "..".
						// If this is the root folder, place the "up a folder" option in by using an empty path, which lists the drives.
						if (targetFolder.Parent == null)
						{
							// At a drive root the parent entry targets "", which the check above
							// turns into the drive list.
							absoluteBrowse.Add(
								new FolderResultViewModel("", App.Localization.GetTranslation(TextLists.ParentFolder)));
						}
						else
						{
							absoluteBrowse.Add(
							new FolderResultViewModel(targetFolder.Parent.FullName, App.Localization.GetTranslation(TextLists.ParentFolder)));
						}

						// Add each directory in the folder by full name which makes the best displayed name and target.
						foreach (DirectoryInfo directory in targetFolder.GetDirectories())
						{
							absoluteBrowse.Add(new FolderResultViewModel(directory.FullName));

							// Checked after every entry so a folder change does not wait for a
							// long listing to finish.
							if (_browseWorker.CancellationPending)
							{
								e.Cancel = true;
								return;
							}
						}

						// Add each file that is not hidden in the folder by full name which makes the best displayed name and target.
						foreach (FileInfo file in targetFolder.GetFiles())
						{
							// Hidden files are skipped; every other file gets an entry, and
							// non-images are dropped later when LoadImage marks them invisible.
							if ((file.Attributes & System.IO.FileAttributes.Hidden) == FileAttributes.Hidden == false)
							{
								absoluteBrowse.Add(new PictureResultViewModel(file.FullName));
							}

							if (_browseWorker.CancellationPending)
							{
								e.Cancel = true;
								return;
							}
						}
					}
				}
				else
				{
					// Find which results have unloaded images
					PictureResultViewModel picture = null;
					// The collection is changed only in the completion handler, which runs after
					// this run ends, so it does not change while being read here.
					foreach (IResultViewModel result in this)
					{
						picture = result as PictureResultViewModel;
						if (picture != null && !picture.IsImageLoaded)
						{
							// Load the image and stop looking
							picture.LoadImage();
							break;
						}
						// Reset each pass so picture is non-null after the loop only when an image
						// was loaded.
						picture = null;
					}

					// If no image was loaded, then return true for completed
					if (picture == null)
					{
						// true is the rest state: nothing is left to load, and the worker stays
						// idle until the next folder change.
						e.Result = true;
					}
					else if (!picture.Visible)
					{
						// If the image shouldn't be displayed, remove it
						e.Result = picture;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for BrowseWorker_DoWork in PictureBrowserViewModel", ex, EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Method to handle what to do when the browse background worker has
		/// completed.
		/// </summary>
		/// <param name="sender">Object that invoked the event.</param>
		/// <param name="e">Arguments detailing the event.</param>
		private void browseWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			try
			{
				// A cancelled run applies nothing and falls through to the restart, which picks up
				// the new folder. A cancel asked for after the run's last check counts as well.
				if (!e.Cancelled && !_browseWorker.CancellationPending)
				{
					// A boolean result is only ever true here, meaning every picture has been
					// loaded.
					if (e.Result is Boolean)
					{
						// Completion is at the rest state
						if ((Boolean)e.Result)
						{
							// Stop if there are no results left to find
							// (ie. waiting for a folder switch).
							return;
						}
					}
					else if (e.Result is IResultViewModel)
					{
						lock (_threadLock)
						{
							// If the image should not be displayed, remove it from the list.
							this.Remove((IResultViewModel)e.Result);
						}
					}
					else if (_listingInvalid && e.Result is List<IResultViewModel>)
					{
						lock (_threadLock)
						{
							// Load the result if it is valid
							this.Clear();											
							foreach (IResultViewModel result in (List<IResultViewModel>)e.Result)
							{
								this.Add(result);
							}
							// Cleared only once the new listing is in place, so the next run
							// starts loading thumbnails.
							_listingInvalid = false;
						}
					}
				}

				// Restart the background worker.
				_browseWorker.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for BrowseWorker_RunWorkerCompleted in PictureBrowserViewModel", ex, EventLogEntryType.Warning);
			}
		}
		#endregion
		#region ICommandSink
		//
		// Provides an implementation of ICommandSink to handle incoming command messages.
		// The sink uses the CommandSink helper object to do all the work of registering, handling
		// and timing out commands.
		//

		/// <summary>
		/// Placeholder for the command sink for the few commands used by the picture browser view model.
		/// </summary>
		private readonly CommandSink _commandSink = new CommandSink();

		/// <summary>
		/// Signature command to handle "selecting" a picture.
		/// </summary>
		public static readonly RoutedCommand SelectPictureCommand = new RoutedCommand();

		/// <summary>
		/// This method is used to register commands that the view model handles.
		/// </summary>
		private void RegisterCommands()
		{
			// Register the supported commands
			_commandSink.RegisterCommand(SelectPictureCommand,
				delegate(object param) { return true; },					// always enable
				delegate(object param) { SelectPicture(param as IResultViewModel); }); // handler
		}

		/// <summary>
		/// This method cleans up the commands that this driver registered in the constructor.
		/// It must be called before the command sink itself is destroyed.
		/// </summary>
		private void UnRegisterCommands()
		{
			// Cleanup, if needed.
			if (_commandSink == null) return;

			// Unregister all of our commands
			_commandSink.UnregisterCommand(SelectPictureCommand);
		}

		/// <summary>
		/// When a picture has been selected look to see where it should be opened
		/// from. If the picture is a folder, then switch the browse folder, otherwise
		/// call the handler for the event.
		/// </summary>
		/// <param name="result">Result view model that was selected.</param>
		public void SelectPicture(IResultViewModel result)
		{
			try
			{
				// A command parameter that is not a result arrives as null; the exception is
				// logged rather than passed to the caller.
				if (result == null) throw new ArgumentNullException("result");

				// Determine what was selected.
				if (result is FolderResultViewModel)
				{
					// If it is a folder, then switch it.
					this.CurrentFolder = ((FolderResultViewModel)result).TargetPath;
				}
				else if (result is PictureResultViewModel)
				{
					// If it is a picture, then call the handler
					// for our event.
					this.OnPictureClicked(result.DualImage);
				}
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for SelectPicture in PictureBrowserViewModel", ex, EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Interrogates the driver's current state to determine whether it can handle the command.
		/// </summary>
		/// <param name="command">The command the command source is trying to execute.</param>
		/// <param name="parameter">An optional parameter for use by the command.</param>
		/// <param name="handled">Set to true if the driver will handle this command.</param>
		/// <returns>True if the driver is able to execute the command.</returns>
		public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
		{
			// Commands other than SelectPictureCommand are left to the sink, which reports through
			// handled whether it took them.
			return _commandSink.CanExecuteCommand(command, parameter, out handled);
		}

		/// <summary>
		/// Executes the given command.
		/// </summary>
		/// <param name="command">The command to execute.</param>
		/// <param name="parameter">An optional parameter.</param>
		/// <param name="handled">Returns true if this command executed.</param>
		public void ExecuteCommand(ICommand command, object parameter, out bool handled)
		{
			_commandSink.ExecuteCommand(command, parameter, out handled);
		}
		#endregion
	}
}
