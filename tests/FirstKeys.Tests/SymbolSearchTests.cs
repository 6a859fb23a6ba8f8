using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
			TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
			freePort.Start();
			int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
			freePort.Stop();
			_service = new SymbolisationService(port);
			_linker._symbolisationEngine = new symbolisationBinding();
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

			Assert.Null(_linker.FindSymbols("cat", language.WG5));
		}

		[Fact]
		public void ImageIsComposedFromTheSymbolImage()
		{
			Image image = _linker.FindSymbols("fish", language.WG5)[0].Image;

			Assert.Equal(new Size(250, 250), image.Size);
		}
	}
}
