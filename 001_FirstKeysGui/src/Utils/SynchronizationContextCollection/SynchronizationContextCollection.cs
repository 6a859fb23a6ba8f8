namespace FirstKeysGui.Utils.SynchronizationContextCollection
{
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Threading;

	/// <summary>
	/// An ObservableCollection that raises its change events on the synchronization context it
	/// was created on, usually the UI thread's, so that it can be changed from core event handlers
	/// and worker threads while the views are bound to it.
	/// </summary>
	public class SynchronizationContextCollection<T> : ObservableCollection<T>
	{
		private readonly SynchronizationContext _context = SynchronizationContext.Current;

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (_context == null || _context == SynchronizationContext.Current)
				base.OnCollectionChanged(e);
			else
				_context.Send(delegate { base.OnCollectionChanged(e); }, null);
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_context == null || _context == SynchronizationContext.Current)
				base.OnPropertyChanged(e);
			else
				_context.Send(delegate { base.OnPropertyChanged(e); }, null);
		}
	}
}
