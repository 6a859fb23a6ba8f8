/*
 * Wraps a COM bridge linker and a SOAP symbolisation service reached on the local port that the
 * linker reports. The constructor initialises the linker first and sets up the SOAP client,
 * credentials and render options only if that succeeds. LicenceValidated then reports the outcome
 * of that initialisation. FindSymbols sends the text to textToCML and flattens the returned
 * paragraphs, sentences and alternative lists into cmaps. It then sends every concept code in one
 * conceptToSymbol request and pairs each returned symbol array with its cmap by index to build
 * SearchResult objects, dropping blank symbols and duplicates. A failure in any stage is logged
 * and returned as null, while an empty stage gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using clbridgelinkerLib;
using SymbolFinder.Taltenia;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SymbolFinder
{
	public class AlveniaBridgeLinker : IAlveniaBridgeLinker
	{
		/// <summary>
		/// Passed to Initialize as the module name.
		/// </summary>
		private const string MODULENAME = "FirstKeys3";

		//taltenia 
		private IBridgeLinker _bridgeLinker;
		/// <summary>
		/// Stays null when InitialiseBridgeLinker fails, so the textToCML call in FindSymbols
		/// throws inside its try and FindSymbols returns null.
		/// </summary>
		internal symbolisationBinding _symbolisationEngine;
		internal accountID _creds = new accountID();
		private symboliserRenderOptions _renderOptions;
		private uint _soapPort;
		/// <summary>
		/// Null until initialisation runs. It becomes true on success, false on
		/// UnauthorizedAccessException, and null again for any other failure.
		/// </summary>
		private bool? _licenceValidated = null;

		/// <summary>
		/// A symbol whose main path ends with this text, compared without regard to case, is
		/// dropped in GetSymbolsFromCmaps.
		/// </summary>
		private const string BLANK_SYMBOL_ENDING = "blank.sym";

		/// <summary>
		/// Initialises the bridge linker and sets up the render options for symbols.
		/// </summary>
		public AlveniaBridgeLinker()
		{
			// An early return leaves the engine and render options null and the credential values
			// unset.
			if (!InitialiseBridgeLinker())
			{
				return;
			}
			_symbolisationEngine = new symbolisationBinding();
			// The port is the one that Initialize wrote to _soapPort.
			_symbolisationEngine.Url = @"http://127.0.0.1:" + _soapPort + @"/symbolisation";
			_creds.account = "internal";
			_creds.key = "internal";

			InitRenderOptions();
		}

		/// <summary>
		/// Sets up the render options for the symbols.
		/// </summary>
		private void InitRenderOptions()
		{
			// One options object is built here and shared by every conceptToSymbol request.
			_renderOptions = new symboliserRenderOptions();
			_renderOptions.basesize = "250";
			_renderOptions.coloredSymbols = true;
			_renderOptions.symset = symset.Widrebus;
			_renderOptions.languageLevel = "1";
			_renderOptions.qualifierOptions = new symboliserQualifierOptions();
			_renderOptions.qualifierOptions.showPlurals = true;
			_renderOptions.qualifierOptions.showSuperlatives = true;
			_renderOptions.qualifierOptions.showTenses = true;
		}

		private bool InitialiseBridgeLinker()
		{
			_bridgeLinker = new BridgeLinker();
			try
			{
                // Receives the process's full command-line arguments and writes back the SOAP port
                // used to build the engine URL.
                _bridgeLinker.Initialize(Environment.GetCommandLineArgs(), MODULENAME, out _soapPort);
				_licenceValidated = true;
				return true;
			}
			catch (UnauthorizedAccessException)
			{
				_licenceValidated = false;
				return false;
			}
			catch (COMException)
			{
				// COM and other failures give null rather than false, so callers can tell a
				// refused licence from a failed start.
				_licenceValidated = null;
				return false;
			}
			catch
			{
				_licenceValidated = null;
				return false;
			}

		}

		public bool? LicenceValidated
		{
			get { return _licenceValidated; }
		}

		/// <summary>
		/// Finds symbols matching the search text.
		/// </summary>
		public List<ISearchResult> FindSymbols(string searchText, language language)
		{
			symboliserTextInput input = new symboliserTextInput();
			input.creds = _creds;
			input.options = GetParsingOptions(language);
			input.text = searchText;
			input.wordlists = null;

			cml cmlResult = null;
			try
			{
				// Each of the three stages turns a null result into an exception inside its own
				// try, so a null and a thrown error are logged the same way and both make
				// FindSymbols return null.
				cmlResult = _symbolisationEngine.textToCML(input);
				if (cmlResult == null)
				{
					throw new NullReferenceException("Symbolisation engine returned null.");
				}
			}
			catch (Exception e)
			{
				ErrorLog.WriteExceptionEntry("Error in textToCML.", e, EventLogEntryType.Warning);
				return null;
			}

			List<cmap> carryForwardCmaps = null;
			try
			{
				carryForwardCmaps = ExtractCmapsFromCml(cmlResult);
				if (carryForwardCmaps == null)
				{
					throw new NullReferenceException("ExtractCmapsFromCml returned null.");
				}
			}
			catch (Exception e)
			{
				ErrorLog.WriteExceptionEntry("Error in ExtractCmapsFromCml.", e, EventLogEntryType.Warning);
				return null;
			}

			// No cmaps gives an empty list, unlike the null returned on failure.
			if (carryForwardCmaps.Count() == 0)
			{
				return new List<ISearchResult>();
			}

			try
			{
				List<ISearchResult> results = GetSymbolsFromCmaps(carryForwardCmaps);
				if (results == null)
				{
					throw new NullReferenceException("GetSymbolsFromCmaps returned null.");
				}

				return results;
			}
			catch (Exception e)
			{
				ErrorLog.WriteExceptionEntry("Error in GetSymbolsFromCmaps.", e, EventLogEntryType.Warning);
				return null;
			}

		}


		/// <summary>
		/// Gets the folder path for a symbols file folder (eg. Graphics).
		/// </summary>
		public string GetFolderPath(string folderIdentifier)
		{
			try
			{
				string folderPath;
				// Any exception is logged and gives null, the same as a path that could not be
				// found.
				_bridgeLinker.GetKnownDirectoryPath(folderIdentifier, out folderPath);
				return folderPath;
			}
			catch (Exception e)
			{
				ErrorLog.WriteExceptionEntry(
					"Unable to call bridgeLinker.GetKnownDirectoryPath()",
					e,
					EventLogEntryType.Warning);
			}

			return null;
		}

		public void SpeakText(string text, string lang, string gender)
		{
			// There is no try here, so exceptions from the linker reach the caller.
			_bridgeLinker.SpeakText(text, lang, gender);
		}
		#region CML Handling

		/// <summary>
		/// Gets the options required for parsing.
		/// </summary>
		private symboliserParseOptions GetParsingOptions(language language)
		{
			symboliserParseOptions parseOptions;

			parseOptions = new symboliserParseOptions();
			// ItemsElementName and Items are parallel arrays: the single language at index 0 is
			// tagged with ItemsChoiceType.language.
			parseOptions.ItemsElementName = new ItemsChoiceType[] { ItemsChoiceType.language };
			parseOptions.Items = new language[] { language };
			parseOptions.collapseWhitespace = true;
			parseOptions.generateBlankAlternatives = false;
			parseOptions.allowRecursiveAltlists = false;
			return parseOptions;
		}

		/// <summary>
		/// Extracts the cmaps from the cml.
		/// </summary>
		private List<cmap> ExtractCmapsFromCml(cml cmlResult)
		{
			// The body holds cp paragraphs, each holding cs sentences. A sentence item is either a
			// cmap, added directly, or an altlist whose calt alternatives each hold cmaps that are
			// all added. Other item types are ignored. A null body gives an empty list.
			List<cmap> maps = new List<cmap>();

			if (cmlResult.body != null)
			{
				foreach (cp para in cmlResult.body.Items)
				{
					foreach (cs sent in para.cs)
					{
						if (sent.Items != null)
						{
							foreach (object item in sent.Items)
							{
								if (item is cmap)
								{
									maps.Add((cmap)item);
								}
								else if (item is altlist)
								{
									foreach (calt alt in ((altlist)item).calt)
									{
										foreach (cmap altMap in alt.Items)
										{
											maps.Add(altMap);
										}
									}
								}
							}
						}
					}
				}
			}

			return maps;
		}

		/// <summary>
		/// Converts the cmaps into symbols.
		/// </summary>
		private List<ISearchResult> GetSymbolsFromCmaps(List<cmap> cmaps)
		{
			// usableCmaps keeps only cmaps that have concept codes, so that its indices line up
			// with the result arrays.
			List<conceptcode> allConcepts = new List<conceptcode>();
			List<cmap> usableCmaps = new List<cmap>();
			foreach (cmap cm in cmaps)
			{
				if (cm.cc != null)
				{
					allConcepts.AddRange(cm.cc);
					usableCmaps.Add(cm);
				}
			}

			if (allConcepts.Count() == 0)
			{
				return new List<ISearchResult>();
			}

			conceptToSymbolRequest conceptToSymbolRequest = new conceptToSymbolRequest();
			conceptToSymbolRequest.creds = _creds;
			conceptToSymbolRequest.options = _renderOptions;
			conceptToSymbolRequest.wordlists = null;
			conceptToSymbolRequest.pathFormat = imagePathFormat.LocalPath;
			// All codes go in one request, but the count check below expects one symbol array per
			// usable cmap. For example, cmap A with two codes, B with null codes and C with one
			// code send three codes, yet they need exactly two arrays, for A and C.
			conceptToSymbolRequest.concept = allConcepts.ToArray();

			symbol[][] results = null;
			try
			{
				results = _symbolisationEngine.conceptToSymbol(conceptToSymbolRequest);
			}
			catch (Exception e)
			{
				// Thrown errors are caught in FindSymbols, which logs them and returns null.
				throw new ApplicationException("Error calling conceptToSymbol.", e);
			}

			if (results == null)
			{
				throw new ApplicationException("conceptToSymbol returned null.");
			}

			if (results.Count() != usableCmaps.Count())
			{
				throw new ApplicationException("Symbolisation engine did not return the correct number of results.");
			}

			List<ISearchResult> symbolResults = new List<ISearchResult>();
            SearchResult compareNewResult;
            bool match;

			for (int i = 0; i < results.Count(); i++)
			{
				List<symbol> searchResult = new List<symbol>();
				foreach (symbol sym in results[i])
				{
					// Symbols with an empty main path or the blank ending are left out.
					if (!string.IsNullOrEmpty(sym.main) && !sym.main.EndsWith(BLANK_SYMBOL_ENDING, StringComparison.InvariantCultureIgnoreCase))
					{
						searchResult.Add(sym);						
					}
				}

				// A cmap whose symbols were all filtered out produces no result.
				if (searchResult.Count() > 0)
				{
                    compareNewResult = null;
					try
					{
                        // The constructor throws on empty text. Such a cmap is logged and skipped
                        // instead of failing the whole search.
                        compareNewResult = new SearchResult(
														usableCmaps[i].text,
														searchResult,
														usableCmaps[i].cc,
														_bridgeLinker);
					}
					catch
					{
						ErrorLog.WriteEntry("Failed to create search result for " + usableCmaps[i].text, EventLogEntryType.Warning);
					}

                    if (compareNewResult != null)
                    {

                        match = false;
                        // Each new result is compared with all kept results, so the first of a set
                        // of identical results is the one kept.
                        foreach (SearchResult existingResult in symbolResults)
                        {
                            if (SearchResultsIdentical(existingResult, compareNewResult))
                            {
                                match = true;
                                break;
                            }
                        }

                        if (!match)
                        {
                            symbolResults.Add(compareNewResult);
                        }
                    }
				}
			}

			return symbolResults;

		}


		/// <summary>
		/// Compares two search results to see if they're the same
		/// </summary>
		private bool SearchResultsIdentical(SearchResult searchResultA, SearchResult searchResultB)
		{
			// Results match when their text is equal and their symbol lists match pair by pair in
			// order. Concept codes are not compared.
			if (searchResultA.Text != searchResultB.Text)
			{
				return false;
			}

			if (searchResultA.Symbols.Count() != searchResultB.Symbols.Count())
			{
				return false;
			}

			bool showResult = true;
			for (int i = 0; i < searchResultA.Symbols.Count(); i++)
			{
				if (!SymbolsIdentical(searchResultA.Symbols[i], searchResultB.Symbols[i]))
				{
					showResult = false;
					break;
				}
			}

			if (showResult)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines if two symbols are the same
		/// </summary>
		private bool SymbolsIdentical(symbol symbolA, symbol symbolB)
		{
			// Compares the eight part paths with string equality, which is ordinal and
			// case-sensitive, and treats two nulls as equal.
			if (symbolA.bottomleft != symbolB.bottomleft)
			{
				return false;
			}

			if (symbolA.bottomright != symbolB.bottomright)
			{
				return false;
			}

			if (symbolA.fullleft != symbolB.fullleft)
			{
				return false;
			}

			if (symbolA.fullright != symbolB.fullright)
			{
				return false;
			}

			if (symbolA.main != symbolB.main)
			{
				return false;
			}

			if (symbolA.top != symbolB.top)
			{
				return false;
			}

			if (symbolA.topleft != symbolB.topleft)
			{
				return false;
			}

			if (symbolA.topright != symbolB.topright)
			{
				return false;
			}

			return true;
		}
		#endregion

	}
}
