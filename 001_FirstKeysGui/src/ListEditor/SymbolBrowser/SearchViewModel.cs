using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using FirstKeysCore;
using FirstKeysGui.Localization;
using FirstKeysGui.Utils.ImageHelper;
using SymbolFinder;
using ErrorLog = FirstKeysCore.ErrorLog;
using VMCommanding;
using System.Collections.Generic;

namespace FirstKeysGui.ListEditor.SymbolBrowser
{
	/// <summary>
	/// Provides the model for the search view's result collection.
	/// </summary>
	/// <remarks>
	/// New search results are asynchronously acquired after the search text has been entered.  The properties
	/// of this model are provided to the view as part of the DataContext binding, and this model implements
	/// <see cref="ICommandSink"/> to make commands available to the view markup.
	/// </remarks>
	public class SearchViewModel : ObservableCollection<ISymbolResultViewModel>, ICommandSink
	{
		#region Fields

		private string _searchText = string.Empty;
		/// <summary>
		/// WG5 is both the starting language and the fallback for an unknown language name.
		/// </summary>
		private SymbolFinder.Taltenia.language _alveniaLang = SymbolFinder.Taltenia.language.WG5;

		private bool _searchInvalid;
		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the search text for this view.
		/// </summary>
		public string SearchText
		{
			get { return this._searchText; }
			set
			{
				// Setting the same text does nothing. New text marks the search invalid under the
				// lock, then starts or cancels the worker before notifying the binding.
				if (_searchText != value)
				{
					lock (_searchWorkerLock)
					{
						_searchText = value;
						_searchInvalid = true;
					}
					// Update the search.
					StartSearchWorker();
					this.OnPropertyChanged(new PropertyChangedEventArgs("SearchText"));
				}
			}
		}

		/// <summary>
		/// Changes the alvenia language setting to the string version of the language
		/// passed in.
		/// </summary>
		/// <param name="languageName">The language enumeration name.</param>
		/// <returns>True on success, false if the language is not known.</returns>
		public bool SetLanguage(string languageName)
		{
			bool success = false;
			// Enum.IsDefined with a string needs an exact, case-sensitive member name; null or any
			// other name falls back to WG5.
			if (languageName != null && Enum.IsDefined(typeof(SymbolFinder.Taltenia.language), languageName))
			{
				this._alveniaLang =
					(SymbolFinder.Taltenia.language)Enum.Parse(typeof(SymbolFinder.Taltenia.language), languageName);
				success = true;
			}
			else
			{
				ErrorLog.WriteEntry("Alvenia taltenia language enumeration does not include '" + languageName + "'.",
				                    System.Diagnostics.EventLogEntryType.Warning);
				_alveniaLang = SymbolFinder.Taltenia.language.WG5;
				success = false;
			}

			// The search reruns on every call, even when the language is unchanged or the name was
			// rejected.
			lock (_searchWorkerLock)
			{
				_searchInvalid = true;
			}
			// Update the search.
			StartSearchWorker();
			return success;
		}

		/// <summary>
		/// Gets the instruction for the search viewmodel.
		/// </summary>
		public string SearchInstruction
		{
			get { return App.Localization.GetTranslation(TextLists.Search); }
		}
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
		/// <param name="result">Picture associated with the event.</param>
		private void OnPictureClicked(DualImage result)
		{
			if (this.PictureClicked != null)
			{
				this.PictureClicked(this, new PictureClickedEventArgs(result));
			}
		}
		#endregion

		#region Search Complete Event

		/// <summary>
		/// Occurs when the symbol search was completed successfully.
		/// </summary>
		public event PictureClickedHandler SearchComplete;

		/// <summary>
		/// Passes up the search result on a successful search.
		/// </summary>
		/// <param name="result">The first symbol found.</param>
		private void OnSearchComplete(DualImage result)
		{
			if (this.SearchComplete != null)
			{
				SearchComplete(this, new PictureClickedEventArgs(result));
			}
		}
		#endregion

		#region Search Worker

		/// <summary>
		/// Contains the logic for starting the search worker thread.
		/// </summary>
		private void StartSearchWorker()
		{
			// Create it if necessary.
			if (_searchWorker == null)
			{
				_searchWorker = new BackgroundWorker();
				_searchWorker.WorkerSupportsCancellation = true;
				_searchWorker.DoWork += new DoWorkEventHandler(searchWorker_DoWork);
				_searchWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(searchWorker_RunWorkerCompleted);
			}

			// RunWorkerAsync throws while the worker is busy, so a running search is cancelled
			// instead and the completion handler restarts it.
			if (_searchWorker.IsBusy)
			{
				// Cancel the worker... it will restart itself.
				_searchWorker.CancelAsync();
			}
			else
			{
				_searchWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Contains the logic for stopping the search worker thread.
		/// </summary>
		private void StopSearchWorker()
		{
			if (_searchWorker != null)
			{
				// Clean up the worker.
				_searchWorker.CancelAsync();
				_searchWorker.DoWork -= new DoWorkEventHandler(searchWorker_DoWork);
				_searchWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(searchWorker_RunWorkerCompleted);
			}
		}

		/// <summary>
		/// Method to handle the search background worker's DoWork event.
		/// </summary>
		/// <param name="sender">Object that invoked the event.</param>
		/// <param name="e">Arguments detailing the event.</param>
		private void searchWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Each run does one step: a new search or loading one symbol image. The result is
				// a list for new results, false when more images remain, true when done.
				if (_searchInvalid)
				{
					List<ISearchResult> symbols;
					// Held for the whole lookup so _searchText and _alveniaLang cannot change
					// mid-query; the setters wait until the lookup returns.
					lock (_searchWorkerLock)
					{
						e.Result = false;

						symbols = null;

						// Alvenia Bridge has the potential to throw an exception.
						try
						{
							symbols = App.AlveniaBridgeLinker.FindSymbols(this._searchText, this._alveniaLang);
						}
						catch (Exception ex)
						{
							ErrorLog.WriteEntry("Error conducting symbol search.", ex,
							                    System.Diagnostics.EventLogEntryType.Warning);
						}

						// A null lookup clears the invalid flag, so the completion handler leaves
						// the current results in place.
						if (symbols == null)
						{
							_searchInvalid = false;
							e.Result = true;
						}

						// A pending cancellation drops this lookup's list and marks the run
						// cancelled, so the completion handler starts the search again.
						if (_searchWorker.CancellationPending)
						{
							e.Cancel = true;
							return;
						}
						e.Result = symbols;
					}
				}
				else
				{
					// Loads at most one image per run and reports false so the completion handler
					// runs the worker again.
					foreach (ISymbolResultViewModel model in this)
					{
						if (!model.IsImageLoaded)
						{
							model.LoadImage();
							e.Result = false;
							return;
						}
					}
					e.Result = true;
				}
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry
					("Unhandled exception for searchWorker_DoWork in SymbolBrowser.SearchViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Method to handle what to do when the search background worker has
		/// completed.
		/// </summary>
		/// <param name="sender">Object that invoked the event.</param>
		/// <param name="e">Arguments detailing the event.</param>
		private void searchWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// Cancelled runs restart at once, and the restarted run sees the search still
				// marked invalid.
				if (e.Cancelled)
				{
					// Then just start the worker over.
					_searchWorker.RunWorkerAsync();
				}
				else if (_searchInvalid)
				{
					// Anything other than a list leaves the collection untouched.
					List<ISearchResult> symbols = e.Result as List<ISearchResult>;

					if (symbols != null)
					{
						lock (_searchWorkerLock)
						{
							// Resize the collection.
							this.Clear();

							// Always include the "none" option.
							this.Add(new NoSymbolResultViewModel());

							foreach (ISearchResult symbol in symbols)
							{
								this.Add(new SymbolResultViewModel(symbol));
							}
							_searchInvalid = false;
						}
					}

					// Start the worker if we have more images to find.
					if (this.Count() > 0)
					{
						_searchWorker.RunWorkerAsync();
					}
				}
				else if (e.Result != null)
				{
					if ((bool)e.Result == false)
					{
						_searchWorker.RunWorkerAsync();
					}
					else
					{
						// When every image is loaded, the first real symbol at index 1 is
						// reported; with only the "none" entry or an empty list, SearchComplete
						// gets null.
						if (this.Count() > 1)
						{
							OnSearchComplete(this[1].Image);
						}
						else
						{
							OnSearchComplete(null);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry
					("Unhandled exception for searchWorker_RunWorkerCompleted in SymbolBrowser.SearchViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
			}
		}
		#endregion
		#region Constructors / Destructor

		/// <summary>
		/// Creates a default and initialized search view model.
		/// </summary>
		public SearchViewModel()
		{
			// The search worker is created by the first search, not here.
			RegisterCommands();
		}

		/// <summary>
		/// Cleans up the search view model.
		/// </summary>
		~SearchViewModel()
		{
			StopSearchWorker();
			UnRegisterCommands();
		}

		#region Thread Primitives

		/// <summary>
		/// Placeholder for the search background worker.
		/// </summary>
		private BackgroundWorker _searchWorker;

		/// <summary>
		/// An object used as a primitive to ensure thread safety.
		/// </summary>
		private object _searchWorkerLock = new object();
		#endregion
		#endregion
		#region ICommandSink
		//
		// Provides an implementation of ICommandSink to handle incoming command messages.
		// The sink uses the CommandSink helper object to do all the work of registering, handling
		// and timing out commands.
		//

		/// <summary>
		/// Placeholder for the command sink for the few commands used by search view model.
		/// </summary>
		private readonly CommandSink _commandSink = new CommandSink();

		/// <summary>
		/// Signature command to handle "selecting" a symbol.
		/// </summary>
		public static readonly RoutedCommand SelectSymbolCommand = new RoutedCommand();

		/// <summary>
		/// This method is used to register commands that the view model handles.
		/// </summary>
		private void RegisterCommands()
		{
			// Register the supported commands
			_commandSink.RegisterCommand(SelectSymbolCommand,
				delegate(object param) { return true; },	// always enable
				delegate(object param) { SelectSymbol(param as DualImage); });						// handler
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
			_commandSink.UnregisterCommand(SelectSymbolCommand);
		}

		/// <summary>
		/// When a symbol has been selected, passes the dual image up as a clicked
		/// picture through the <see cref="PictureClicked"/> event.
		/// </summary>
		/// <param name="dualImage">Image that was selected.</param>
		public void SelectSymbol(DualImage dualImage)
		{
			try
			{
				// Check if it's the no symbol image
				if (dualImage != null && dualImage.Image.Width == 1 && dualImage.Image.Height == 1)
				{
					dualImage = null;
				}

				if (dualImage == null)
				{
					// Just pass a null dual image.
					this.OnPictureClicked(new DualImage(null));
				}
				else
				{
					this.OnPictureClicked(dualImage);
				}
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for SelectSymbol in SymbolBrowser.SearchViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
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
