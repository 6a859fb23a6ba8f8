using System;
using System.ComponentModel;
using System.Windows.Input;
using VMCommanding;

namespace FirstKeysGui.ListEditor
{
	/// <summary>
	/// Signature for my event handler.
	/// </summary>
	public delegate void GapChangedHandler(object sender, EventArgs e);

	/// <summary>
	/// One letter of a list word that can be marked as a gap. A gap is displayed as '-'.
	/// </summary>
	public class GapViewModel : INotifyPropertyChanged, ICommandSink 
	{
		public static readonly RoutedCommand ToggleGapCommand = new RoutedCommand();

		private char _letter;
		private bool _isGap;

		public event GapChangedHandler GapChanged;
		private void OnGapChanged()
		{
			if(GapChanged != null)
				GapChanged(this, new EventArgs());
		}
		private readonly CommandSink _commandSink = new CommandSink();

		public GapViewModel(char letter, bool isGap)
		{
			_letter = letter;
			_isGap = isGap;

			// The command only toggles letters, so spaces, digits and punctuation never become
			// gaps through it.
			_commandSink.RegisterCommand(
				ToggleGapCommand,
				param => this.CanToggleGap,
				param => this.ToggleGap());

		}
		~GapViewModel()
		{
			if(_commandSink != null)
				_commandSink.UnregisterCommand(ToggleGapCommand);
		}

		public char Letter
		{
			get { return _letter; }
			set
			{
				// DisplayLetter depends on Letter, so both are notified. Setting an equal value
				// raises nothing.
				if(_letter != value)
				{
					_letter = value;
					OnPropertyChanged("Letter");
					OnPropertyChanged("DisplayLetter");
				}
			}
		}

		public char DisplayLetter
		{
			get { if(_isGap) return '-'; else return _letter; }
		}

		public bool IsGap
		{
			get { return _isGap; }
			set
			{
				// Notifications and GapChanged fire only on a real change, with GapChanged raised
				// after the property events.
				if(_isGap != value)
				{
					_isGap = value; 
					OnPropertyChanged("IsGap");
					OnPropertyChanged("DisplayLetter");
					OnGapChanged();
				}
			}
		}

		public bool CanToggleGap
		{
			get { return char.IsLetter(_letter); }
		}

		public void ToggleGap()
		{
			IsGap = !IsGap;
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		private void OnPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#region ICommandSink Members

		public bool CanExecuteCommand(System.Windows.Input.ICommand command, object parameter, out bool handled)
		{
			return _commandSink.CanExecuteCommand(command, parameter, out handled);
		}

		public void ExecuteCommand(System.Windows.Input.ICommand command, object parameter, out bool handled)
		{
			_commandSink.ExecuteCommand(command, parameter, out handled);
		}

		#endregion
	}
}
