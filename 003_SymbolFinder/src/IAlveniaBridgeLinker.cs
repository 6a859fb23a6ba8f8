using System;
using System.Collections.Generic;
using SymbolFinder.Taltenia;

namespace SymbolFinder
{
	/// <summary>
	/// The licence state, symbol search, known folders and speech of the bridge linker.
	/// </summary>
	public interface IAlveniaBridgeLinker
	{
		bool? LicenceValidated { get; }

		List<ISearchResult> FindSymbols(string searchText, language language);

		string GetFolderPath(string folderIdentifier);

		void SpeakText(string text, string lang, string gender);
	}
}
