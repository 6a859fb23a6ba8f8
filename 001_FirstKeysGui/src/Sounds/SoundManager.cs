/*
 * Plays the program's audio cues. The ok and click sounds come from embedded resources, are loaded
 * once in the constructor and are kept for reuse, while phonics and end-of-exercise wave files are
 * found on disk and opened on each call. Failures while loading, finding or playing a sound are
 * logged as warnings and swallowed, so callers learn of them only through a false result or
 * silence. Dispose releases the two kept players; each per-call player is disposed when its using
 * block ends, just after Play is called.
 */
using System;
using System.IO;
using System.Linq;
using System.Media;
using FirstKeysCore;

namespace FirstKeysGui.Sounds
{
    internal class SoundManager : IDisposable
    {
        /// <summary>
        /// Null when loading failed or after Dispose; the play methods treat null as nothing to
        /// play.
        /// </summary>
        private SoundPlayer _okSoundPlayer;
        private SoundPlayer _clickSoundPlayer;
        
        public SoundManager()
        {
            InitSoundManager();
        }

        /// <summary>
        /// Each sound has its own try block, so if one fails to load the other still loads.
        /// LoadAsync starts loading without blocking the constructor.
        /// </summary>
        private void InitSoundManager()
        {
            // The Ok sound is in the resources
            try
            {
                _okSoundPlayer = new SoundPlayer(Properties.Resources.OkSound);
                _okSoundPlayer.LoadAsync();
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Failed to initalise ok sound.", ex, System.Diagnostics.EventLogEntryType.Warning);
            }

            // The click sound is in the resources
            try
            {
                _clickSoundPlayer = new SoundPlayer(Properties.Resources.ClickSound);
                _clickSoundPlayer.LoadAsync();
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Failed to initalise click sound.", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public void PlayOkSound()
        {
            if (_okSoundPlayer == null) { return; }

            try
            {
                // Play the sound.
                _okSoundPlayer.Play();
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Failed to play ok sound.", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        public void PlayClickSound()
        {
            if (_clickSoundPlayer == null) { return; }

            try
            {
                // Play the sound.
                _clickSoundPlayer.Play();
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Failed to play click sound.", ex, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Builds the path ExerciseLocaleFolder\localeId\Phonics\keys.wav, e.g. locale "en" and
        /// keys "sh" give ...\en\Phonics\sh.wav. An empty locale or a missing file returns false
        /// without logging; true means playback was started.
        /// </summary>
        public bool PlaySound(string localeId, string keys)
        {
            if (string.IsNullOrEmpty(localeId)) { return false; }

            // Phonics wave files are in the sounds folder, in a phonics subfolder
            string soundFile = App.FolderList[FirstKeysCore.FolderList.FirstKeysFolderIds.ExerciseLocaleFolder];
            soundFile = Path.Combine(soundFile, localeId + @"\Phonics");
            soundFile = Path.Combine(soundFile, keys + ".wav");

            if (!File.Exists(soundFile)) { return false; }

            try
            {
                using (SoundPlayer sp = new SoundPlayer(soundFile))
                {
                    sp.Play();
                }
                return true;
            }
            catch(Exception ex)
            {
                ErrorLog.WriteEntry("Failed to play sound: " + soundFile, ex, System.Diagnostics.EventLogEntryType.Warning);
            }

            return false;
        }

        /// <summary>
        /// Sounds to play at the end of an exercise
        /// </summary>
        public bool PlayEndSound()
        {
            // The outer catch covers a failure to list the certificate sounds folder and the inner
            // one a file that cannot be played; an empty folder returns false without logging.
            try
            {
                Random random = new Random();
                string[] wavFiles = Directory.GetFiles(
                    App.FolderList[FirstKeysCore.FolderList.FirstKeysFolderIds.CertificateSounds], 
                    "*.wav");

                if (wavFiles.Count() == 0) { return false; }

                // random.Next(n) returns 0 to n-1, so with 3 files the index is 0, 1 or 2.
                string soundFile = wavFiles[random.Next(wavFiles.Count())];

                try
                {
                    using (SoundPlayer sp = new SoundPlayer(soundFile))
                    {
                        sp.Play();
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteEntry("Failed to play sound: " + soundFile, ex, System.Diagnostics.EventLogEntryType.Warning);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteEntry("Failed to play end sound.", ex, System.Diagnostics.EventLogEntryType.Warning);
            }

            return false;
        }

        /// <summary>
        /// Each player is set to null after disposal, so a second call does nothing and later play
        /// calls return early.
        /// </summary>
        public void Dispose()
        {
            if (_okSoundPlayer != null)
            {
                _okSoundPlayer.Dispose();
                _okSoundPlayer = null;
            }

            if (_clickSoundPlayer != null)
            {
                _clickSoundPlayer.Dispose();
                _clickSoundPlayer = null;
            }
        }
    }
}
