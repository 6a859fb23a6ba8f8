using System;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using FirstKeysCore.TextLists;

namespace FirstKeysGui.Utils
{
	static class DisplayGapList
	{
		/// <summary>
		/// Builds one span per character, underlined where it is a gap. IsGap needs at least as
		/// many entries as Text, or indexing throws.
		/// </summary>
		static internal InlineCollection TextWithGaps(ITextInfo textInfo)
		{
			TextDecoration gapMarker = new TextDecoration(
												TextDecorationLocation.Underline,
												new Pen(Brushes.Black, 1.0),
												0,
												TextDecorationUnit.FontRecommended,
												TextDecorationUnit.FontRecommended);

			// create a span element to wrap the run (so it can have a textDecoration)
			Span span = new Span();

			// Add run for every character in cell (so each one can have an underline)
			for(int i = 0; i < textInfo.Text.Length; ++i)
			{
				Span letter = new Span();

				letter.Inlines.Add(new Run(textInfo.Text[i].ToString()));

				// The same decoration instance is shared by every gap letter.
				if(textInfo.IsGap[i])
					letter.TextDecorations.Add(gapMarker);

				span.Inlines.Add(letter);
			}

			return span.Inlines;
		}
	}
}
