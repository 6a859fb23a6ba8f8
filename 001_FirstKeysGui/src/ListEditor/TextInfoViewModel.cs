/*
 * Wraps one core text entry for editing. Changes to its text are written into the entry, and the
 * per-letter gap view models are rebuilt from them. Toggling a gap is copied back into the entry's
 * gap flags. Its picture is held twice: as an image stored in the entry and as a BitmapSource for
 * display. Property changes are raised so bound views and the list editor can follow Text,
 * TextWithGaps and Picture.
 */
namespace FirstKeysGui.ListEditor
{
	using System;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Linq;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media.Imaging;
	using FirstKeysCore;
	using FirstKeysCore.TextLists;
  using FirstKeysGui.Utils;
  using FirstKeysGui.Utils.ImageHelper;

	public class TextInfoViewModel : INotifyPropertyChanged
	{
		private ITextInfo _textInfo;
		private ObservableCollection<GapViewModel> _gapList = new ObservableCollection<GapViewModel>();
		private BitmapSource _bitmapImage;
		private bool _isAwaitingImage;

		public TextInfoViewModel(ITextInfo textInfo)
		{
			if (textInfo == null)
				throw new ArgumentNullException("textInfo");

			_textInfo = textInfo;

			// The entry's picture is converted to a BitmapSource for display, or replaced by a
			// blank one, and the Image is disposed when the block ends.
			using (System.Drawing.Image picture = textInfo.Picture)
			{
				if (picture == null)
					_bitmapImage = ImageHelper.BlankBitmapSource;
				else
					_bitmapImage = ImageHelper.ToBitmapSource(picture);
			}

			UpdateGapList();
    }

		public string Text
		{
			get
			{
				return _textInfo.Text;
			}
			set
			{
				if (_textInfo.Text != value)
				{
					_textInfo.Text = value;
					// The gap list is resized and refilled before the notifications, so views
					// reading Gaps or TextWithGaps see the new text.
					UpdateGapList();
					OnPropertyChanged("Text");
					OnPropertyChanged("TextWithGaps");
				}
			}
			
		}

		public InlineCollection TextWithGaps
		{
			get
			{
				return DisplayGapList.TextWithGaps(_textInfo);
			}
		}


		public BitmapSource Picture
		{
			get
			{
				return _bitmapImage;
			}
		}

		public void SetPicture(DualImage dualImage)
		{
			if (dualImage == null)
				throw new ArgumentNullException();

			_isAwaitingImage = false;
			// The entry stores a duplicate of the image, while the display uses the DualImage's
			// BitmapSource; being given a picture ends the awaiting state.
			_textInfo.Picture = ImageHelper.Duplicate(dualImage.Image);
			_bitmapImage = dualImage.BitmapSource;
			OnPropertyChanged("Picture");
		}

		public ObservableCollection<GapViewModel> Gaps
		{
			get { return _gapList; }
		}

		public ITextInfo TextInfo
		{
			get { return _textInfo; }
		}


		public bool IsAwaitingImage
		{
			get { return _isAwaitingImage; }
			set
			{
				_isAwaitingImage = value;
			}
		}


		/// <summary>
		/// Localization stuff
		/// </summary>
		public string TextInfoTitle
		{
			get
			{
				return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.TextTitle);
			}
		}

		public string SelectedGapsTitle
		{
			get
			{
				return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.SelectedGapsTitle);
			}
		}

		public string RemoveTextButtonTitle
		{
			get
			{
				return App.Localization.GetTranslation(FirstKeysGui.Localization.TextLists.RemoveTextTitle);
			}
		}

		public event EventHandler TextChanged;

		private void UpdateGapList()
		{
			// Grows the gap list to one entry per character; the placeholder letter 'a' is
			// overwritten by the last loop.
			for (int i = 0; i < _textInfo.Text.Length; i++)
			{
				if (_gapList.Count <= i)
				{
					GapViewModel gap = new GapViewModel('a', false);
					gap.GapChanged += GapChanged;
					_gapList.Add(gap);
				}
			}

			// Shrinks from the end: with text "cat" and five gaps, index 3 is removed twice,
			// detaching each handler first.
			while (_gapList.Count > _textInfo.Text.Length)
			{
				GapViewModel gap = _gapList[_textInfo.Text.Length];
				gap.GapChanged -= GapChanged;
				_gapList.Remove(gap);
			}

			// Copies each letter and its flag; this needs IsGap to hold at least one entry per
			// character.
			for (int i = 0; i < _textInfo.Text.Length; i++)
			{
				_gapList[i].Letter = _textInfo.Text[i];
				_gapList[i].IsGap = _textInfo.IsGap[i];
			}
		}

		private void GapChanged(object sender, EventArgs e)
		{
			try
			{
				// Finds the toggled gap by reference and writes its state into the matching index
				// of the entry's flags.
				for (int i = 0; i < _textInfo.Text.Length; i++)
				{
					if (_gapList[i] == sender)
					{
						_textInfo.IsGap[i] = _gapList[i].IsGap;
						break;
					}
				}

				// Raised even when no gap matched, so the gapped text is always redrawn.
				OnPropertyChanged("TextWithGaps");
			}
			catch (Exception ex)
			{
				ErrorLog.WriteEntry("Unhandled exception for GapChanged in TextInfoViewModel", ex, EventLogEntryType.Warning);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}





}
