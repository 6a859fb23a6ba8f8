/*
 * Speaks a prompt through the app's AlveniaBridgeLinker and logs the spoken text first. With
 * language info, a prompt can be swapped for a per-language replacement, and the voice gender
 * follows isMale. Without it, a fixed male voice is used. Any exception is logged as a warning and
 * never thrown to the caller.
 */
using System;
using System.Diagnostics;
using FirstKeysCore;

namespace FirstKeysGui.Sounds
{
    class SpeechManager
    {
        private System.Speech.Synthesis.SpeechSynthesizer _synth;
        public SpeechManager(){
            _synth = new System.Speech.Synthesis.SpeechSynthesizer();
            _synth.Volume = 100;
            _synth.Rate = 0;
        }

        public void Speak(FirstKeysCore.TextListLanguageInfo.LanguageInfo languageInfo, bool isMale, string prompt)
        {
            try
            {
                if (languageInfo == null)
                {
                    ErrorLog.WriteEntry("Speak prompt: " + prompt, EventLogEntryType.Information);
                    // Without language info the core's default symbol-search language is used.
                    App.AlveniaBridgeLinker.SpeakText(prompt, "English_UK", "M");   
                }
                else
                {
                    string speechText = prompt;
                    // The lookup uses the lowercased prompt, so keys must be stored lowercase:
                    // "Cat" matches the key "cat". A null prompt throws here and ends in the
                    // catch.
                    if (languageInfo.SpeechExceptions.ContainsKey(prompt.ToLower()))
                    {
                        speechText = languageInfo.SpeechExceptions[prompt.ToLower()];
                    }
                    ErrorLog.WriteEntry("Speak speechtext: " + speechText, EventLogEntryType.Information);
                    App.AlveniaBridgeLinker.SpeakText(speechText, languageInfo.SymbolSearchName, isMale ? "M" : "F");
                }
            }
            catch (Exception e)
            {
                ErrorLog.WriteEntry("Failed to speak.", e, EventLogEntryType.Warning);
            }
        }
    }
}
