// Stand-in for the outside COM component clbridgelinkerLib, which cannot be had here. Its licence
// check always refuses; the folder, speech and symbol image members do their work locally.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Speech.Synthesis;

namespace clbridgelinkerLib
{
	public class BridgeLinker : IBridgeLinker
	{
		private const string WIDRES_MACRO = "$(WidRes)";

		/// <summary>
		/// The licence check: this stand-in has no licence to give, so it always refuses.
		/// </summary>
		public void Initialize(string[] args, string module, out uint soapPort)
		{
			soapPort = 0;
			throw new UnauthorizedAccessException("No licence for " + module + ".");
		}

		/// <summary>
		/// Answers the program's shipped data folder data\id beside the running program, or null
		/// when there is none.
		/// </summary>
		public void GetKnownDirectoryPath(string id, out string path)
		{
			path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), id);
			if (!Directory.Exists(path))
			{
				path = null;
			}
		}

		/// <summary>
		/// Speaks the text without waiting, in a male ("M") or female ("F") voice.
		/// </summary>
		public void SpeakText(string text, string lang, string gender)
		{
			Voice.Synthesizer.SelectVoiceByHints(gender == "F" ? VoiceGender.Female : VoiceGender.Male);
			Voice.Synthesizer.SpeakAsync(text);
		}

		/// <summary>
		/// Holds the synthesiser apart, so that System.Speech is loaded only when speech is asked for.
		/// </summary>
		private static class Voice
		{
			internal static readonly SpeechSynthesizer Synthesizer = new SpeechSynthesizer();
		}

		/// <summary>
		/// Loads a symbol image, scales it to exactly maxHeight high and returns it as PNG bytes.
		/// </summary>
		public void GetSymbolPNG(string path, uint maxWidth, uint maxHeight, out uint width, out uint height, out uint result, out Array bytes)
		{
			string widRes = Path.Combine(Path.GetDirectoryName(new Uri(typeof(BridgeLinker).Assembly.CodeBase).LocalPath), "WidRes");
			string file = path.Replace(WIDRES_MACRO, widRes).Replace('\\', Path.DirectorySeparatorChar);

			using (Image source = Image.FromFile(file))
			{
				height = maxHeight;
				width = (uint)Math.Max(1, Math.Min(maxWidth, Math.Round((double)source.Width * maxHeight / source.Height)));
				using (Bitmap scaled = new Bitmap((int)width, (int)height))
				using (MemoryStream stream = new MemoryStream())
				{
					using (Graphics graphics = Graphics.FromImage(scaled))
					{
						graphics.DrawImage(source, 0, 0, (int)width, (int)height);
					}
					scaled.Save(stream, ImageFormat.Png);
					bytes = stream.ToArray();
				}
			}
			result = 0;
		}
	}
}
