/*
 * Runs symbol searches against a SymbolisationService on a free loopback port. The linker's
 * _symbolisationEngine is set by hand to point there. xUnit builds a new class for each test, so
 * each test gets its own service and linker, and Dispose stops the service. SymbolCompositor is
 * also tested alone with a linker whose pictures are smaller than the size asked for.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using clbridgelinkerLib;
using SymbolFinder;
using SymbolFinder.Taltenia;
using Symbolisation;
using Xunit;

namespace FirstKeys.Tests
{
	/// <summary>
	/// Symbol search through the symbolisation stand-in. The licence stand-in refuses, so each test
	/// points the linker's engine at the stand-in itself, as a successful Initialize would.
	/// </summary>
	public class SymbolSearchTests : IDisposable
	{
		private readonly SymbolisationService _service;
		private readonly AlveniaBridgeLinker _linker = new AlveniaBridgeLinker();

		public SymbolSearchTests()
		{
			// Port 0 lets the system choose a free port; the listener is stopped at once so the
			// service can bind that port.
			TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
			freePort.Start();
			int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
			freePort.Stop();
			_service = new SymbolisationService(port);
			_linker._symbolisationEngine = new symbolisationBinding();
			// The engine URL must use the same port as the service, or every search fails.
			_linker._symbolisationEngine.Url = @"http://127.0.0.1:" + port + @"/symbolisation";
		}

		public void Dispose()
		{
			_service.Dispose();
		}

		[Theory]
		[InlineData("cat dog. fish", "cat dog fish")]
		[InlineData("cat bird", "cat")]
		[InlineData("cat cat", "cat")]
		[InlineData("", "")]
		public void FindsOneResultPerWordWithASymbol(string text, string expected)
		{
			string found = string.Join(" ", _linker.FindSymbols(text, language.WG5).Select(result => result.Text));

			Assert.Equal(expected, found);
		}

		[Fact]
		public void StoppedServiceGivesNull()
		{
			_service.Dispose();

			// Once the service is stopped the search call fails, and FindSymbols answers null
			// rather than an empty list.
			Assert.Null(_linker.FindSymbols("cat", language.WG5));
		}

		[Fact]
		public void ImageIsComposedFromTheSymbolImage()
		{
			Image image = _linker.FindSymbols("fish", language.WG5)[0].Image;

			Assert.Equal(new Size(250, 250), image.Size);
		}

		[Fact]
		public void ShortMainPartIsScaledToTheFullHeight()
		{
			Image image = SymbolCompositor.GetPng(new symbol { main = "bar.png" }, new HalfHeightLinker());

			// The 100x125 part is scaled by 2 to reach the full height of 250, so its width
			// becomes 200.
			Assert.Equal(new Size(200, 250), image.Size);
		}

		/// <summary>
		/// A linker that answers every part with a 100x125 picture, below the 250 it is asked for.
		/// </summary>
		private class HalfHeightLinker : IBridgeLinker
		{
			public void Initialize(string[] args, string module, out uint soapPort)
			{
				// Only GetSymbolPNG is meant to be used here; the other members throw, so any
				// other call fails the test.
				throw new NotSupportedException();
			}

			public void GetKnownDirectoryPath(string id, out string path)
			{
				throw new NotSupportedException();
			}

			public void SpeakText(string text, string lang, string gender)
			{
				throw new NotSupportedException();
			}

			public void GetSymbolPNG(string path, uint maxWidth, uint maxHeight, out uint width, out uint height, out uint result, out Array bytes)
			{
				using (Bitmap part = new Bitmap(100, 125))
				using (MemoryStream stream = new MemoryStream())
				{
					part.Save(stream, ImageFormat.Png);
					bytes = stream.ToArray();
				}
				width = 100;
				height = 125;
				// A result of 0 is returned with the bytes, so the compositor takes the picture as
				// found.
				result = 0;
			}
		}
	}
}
