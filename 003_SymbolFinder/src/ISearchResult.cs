using System;
using System.Drawing;

namespace SymbolFinder
{
	/// <summary>
	/// One matched word and its composed symbol image.
	/// </summary>
	public interface ISearchResult
	{
		string Text { get; }

		Image Image { get; }
	}
}
