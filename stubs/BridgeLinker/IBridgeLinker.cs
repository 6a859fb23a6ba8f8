// Stand-in for the outside COM component clbridgelinkerLib, which cannot be had here. It holds
// only the members First Keys calls.
using System;

namespace clbridgelinkerLib
{
	public interface IBridgeLinker
	{
		void Initialize(string[] args, string module, out uint soapPort);

		void GetKnownDirectoryPath(string id, out string path);

		void SpeakText(string text, string lang, string gender);

		void GetSymbolPNG(string path, uint maxWidth, uint maxHeight, out uint width, out uint height, out uint result, out Array bytes);
	}
}
