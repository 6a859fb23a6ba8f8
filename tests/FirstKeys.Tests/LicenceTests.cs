/*
 * Checks that a new AlveniaBridgeLinker starts without a validated licence and then returns null
 * from FindSymbols.
 */
using SymbolFinder;
using SymbolFinder.Taltenia;
using Xunit;

namespace FirstKeys.Tests
{
	public class LicenceTests
	{
		[Fact]
		public void RefusedLicenceLeavesNoSymbolSearch()
		{
			AlveniaBridgeLinker linker = new AlveniaBridgeLinker();

			Assert.False(linker.LicenceValidated);
			Assert.Null(linker.FindSymbols("cat", language.WG5));
		}
	}
}
