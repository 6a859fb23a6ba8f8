/*
 * Holds the matched text, its filtered symbols and its non-empty concept codes. On the first read
 * of Image, it composites each symbol through SymbolCompositor and lays the results side by side
 * into one image. The bridge linker reference is kept only until an image has been composed and is
 * then cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SymbolFinder.Taltenia;
using clbridgelinkerLib;

namespace SymbolFinder
{
	public class SearchResult : ISearchResult
	{
		private readonly string _text;
		private readonly List<string> _conceptCodes;
        private readonly List<symbol> _symbols;

        private Image _image;
        private IBridgeLinker _bridgeLinker;
        
		internal SearchResult(string text, List<symbol> symbols, conceptcode[] conceptCodes, IBridgeLinker bridgeLinker)
		{
            // The linker is stored before validation, so a constructor that throws has still
            // assigned it.
            _bridgeLinker = bridgeLinker;
			if (string.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

            if (symbols == null)
            {
                throw new ArgumentNullException("symbols");
            }

			if (conceptCodes == null)
			{
				throw new ArgumentNullException("conceptCodes");
			}

			_text = text;
			_symbols = symbols;
			// Null entries and null or empty codes are skipped.
			_conceptCodes = new List<string>();
			foreach (conceptcode cc in conceptCodes)
			{
				if (cc != null)
				{
					string code = cc.code;
					if (!string.IsNullOrEmpty(code))
					{
						_conceptCodes.Add(code);
					}
				}
			}
		}

        #region ISearchResult Members

		public string Text
		{
			get
			{
				return _text;
			}
		}

		internal List<symbol> Symbols
		{
			get
			{
				return _symbols;
			}
		}

        public Image Image
        {
            get
            {
                // Once composition finishes, the linker is cleared, so a null image from zero
                // symbols is not recomputed. If ComposeImage throws, the linker stays set and the
                // next read tries again.
                if (_bridgeLinker != null && _image == null)
                {
                    ComposeImage();
                    _bridgeLinker = null;
                }
                return _image;
            }
        }

        private void ComposeImage()
        {
            List<Image> symbolImages = new List<Image>();
            int totalLength = 0;

            Image symbolPartImage;

            foreach (symbol symbol in _symbols)
            {
                symbolPartImage = null;
                try
                {
                    symbolPartImage = SymbolCompositor.GetPng(symbol, _bridgeLinker);
                }
                catch (Exception e)
                {
                    // Part images already made are disposed before the error is raised.
                    symbolImages.ForEach(image => image.Dispose());
                    throw new SystemException("Failed to composite symbol.", e);
                }


                if (symbolPartImage == null)
                {
                    symbolImages.ForEach(image => image.Dispose());
                    throw new SystemException("Symbol does not have an image.");
                }
                symbolImages.Add(symbolPartImage);
                totalLength += symbolPartImage.Width;
            }

            // No symbols gives a null image.
            if (symbolImages.Count == 0)
            {
                _image = null;
                return;
            }

            // A single part is used as it is, without copying.
            if (symbolImages.Count == 1)
            {
                _image = symbolImages[0];
                return;
            }

            // Every composite from GetPng is 250 pixels high, so the first part's height fits all
            // of them. For example, parts 300 and 200 wide give a 500-wide image, with the second
            // part drawn at x=300.
            Image mergedImage = new Bitmap(totalLength, symbolImages[0].Height);
            using (Graphics graphics = Graphics.FromImage(mergedImage))
            {
                int xPosition = 0;
                foreach (Image symImage in symbolImages)
                {
                    graphics.DrawImage(symImage, xPosition, 0);
                    xPosition += symImage.Width;
                    // A part is disposed once drawn, because the merged bitmap holds its own
                    // pixels.
                    symImage.Dispose();
                }
                symbolImages.Clear();
            }
            _image = mergedImage;

        }
        #endregion

    }
}
