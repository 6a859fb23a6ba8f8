namespace FirstKeysGui.Utils.BindableTextBlock
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Collections.Generic;

	/// <summary>
	/// A TextBlock with which to bind the Inlines collections as a dependency property so the content 
	/// can be bound in XAML html-style.
	/// </summary>
	public class BindableTextBlock : TextBlock
	{
		public static readonly DependencyProperty BoundInlineCollectionProperty =
			DependencyProperty.Register("BoundInlineCollection", typeof(InlineCollection), typeof(BindableTextBlock),
										new UIPropertyMetadata(new PropertyChangedCallback((d, e) =>
																{
																	BindableTextBlock element = d as BindableTextBlock;
																	InlineCollection ic = e.NewValue as InlineCollection;
																	// Null values and other target types are ignored, so
																	// setting null leaves the current text in place.
																	if (element == null) return;
																	if (ic == null) return;

																	// Inlines are copied out first because each inline
																	// can belong to only one collection. Moving them
																	// while enumerating ic would change ic during the
																	// loop.
																	IList<Inline> inlines = new List<Inline>();
																	foreach (Inline inline in ic)
																	{
																		inlines.Add(inline);
																	}

																	element.Inlines.Clear();
																	foreach (Inline inline in inlines)
																	{
																		element.Inlines.Add(inline);
																	}
																})));

		public InlineCollection BoundInlineCollection
		{
			get { return (InlineCollection)GetValue(BoundInlineCollectionProperty); }
			set { SetValue(BoundInlineCollectionProperty, value); }
		}
	}
}
