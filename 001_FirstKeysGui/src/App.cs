/*
 * Starts the application in a fixed order: it reads the command-line switches, creates the Alvenia
 * bridge linker, builds the folder list from it, loads the localisation, shows a splash window,
 * checks the licence, starts First Keys Core, starts sound and speech, then opens either the
 * teacher or the student window. Each step feeds a later one: the folder list needs the linker,
 * the core needs the folder list, and localised error messages need the localisation. The results
 * are kept in static fields so other classes can reach them through App. Most startup failures are
 * logged, shown in a message box and end the process with exit code 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using FirstKeysCore;
using FirstKeysCore.FolderList;
using SymbolFinder;
using ErrorLog = FirstKeysCore.ErrorLog;

using FirstKeysGui.Splash;
using FirstKeysGui.StudentWindow;
using FirstKeysGui.TeacherWindow;
using FirstKeysGui.Localization;
using FirstKeysGui.FolderList;
using FirstKeysGui.Sounds;

namespace FirstKeysGui
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// These services stay null until the constructor assigns them, so code that reads them
        /// through the App properties must run after startup has reached that step.
        /// </summary>
        private static IFirstKeysCore _firstKeysCore = null;
        public static IFirstKeysCore FKCore { get { return App._firstKeysCore; } }

        private static IAlveniaBridgeLinker _alveniaBridgeLinker = null;
        internal static IAlveniaBridgeLinker AlveniaBridgeLinker { get { return App._alveniaBridgeLinker; } }

        private static SoundManager _soundManager = null;
        internal static SoundManager SoundManager { get { return App._soundManager; } }

        private static SpeechManager _speechManager = null;
        internal static SpeechManager SpeechManager { get { return App._speechManager; } }

        private static FirstKeysText _localization = null;
        internal static FirstKeysText Localization { get { return _localization; } }

        private static FolderList.FolderList _folderList;
        internal static FolderList.FolderList FolderList { get { return _folderList; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public App ()
        {
            // The windows are built below, so the shared resources of App.xaml are loaded first.
            InitializeComponent();

            ErrorLog.WriteEntry("Application start.", System.Diagnostics.EventLogEntryType.Information);

            // With no "/teacher" switch the application runs in student mode.
            bool IsTeacher = false;
            string culture = null;

            // GetCommandLineArgs also returns the executable path as its first element. Matching
            // uses Contains on lowercased text, so "/TEACHER" or any argument that merely includes
            // the switch also counts.
            foreach (string s in System.Environment.GetCommandLineArgs())
            {
                // An argument that throws while being parsed is logged, and the loop moves on to
                // the next argument.
                try
                {
                    if (s.ToLower().Contains("/teacher"))
                        IsTeacher = true;

                    if (s.ToLower().Contains("/loginfo"))
                        ErrorLog.LogInfoMessages = true;

                    // The offset of 9 is the length of "/culture=". For example, "/Culture=fr-FR"
                    // yields "fr-FR". The text is taken from the original argument, so its case is
                    // kept, and if the switch appears more than once the last one wins.
                    if (s.ToLower().Contains("/culture="))
                        culture = s.Substring(s.ToLower().IndexOf("/culture=") + 9);
                }
                catch (Exception ex)
                { ErrorLog.WriteEntry("Error parsing command line argument '" + s + "'.", ex, System.Diagnostics.EventLogEntryType.Error); continue; }
            }
            #region Start the First Keys alvenia symbol linker
            ErrorLog.WriteEntry("Application: starting Alvenia Symbol Finder.", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                // Localisation is not loaded yet, so the failure message in the catch below is
                // hard-coded English.
                _alveniaBridgeLinker = new AlveniaBridgeLinker();
                if (_alveniaBridgeLinker == null) { throw new NullReferenceException(); }
            }
            catch (Exception alveniaBridgeEx)
            {
                ErrorLog.WriteEntry("There was an error initialising the symbol finder (" + alveniaBridgeEx.Message + ").", alveniaBridgeEx, System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show("Error starting First Keys.  Please contact your supplier for help.", "First Keys 3 Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                System.Environment.Exit(0);
            }
            #endregion
            #region Create the Folder List (used by both FirstKeysCore and FirstKeysGui)
            ErrorLog.WriteEntry("First Keys Core: compiling folder list.", System.Diagnostics.EventLogEntryType.Information);
            // The folder list is built from the bridge linker and is also handed to the core
            // further down.
            _folderList = new FolderList.FolderList(_alveniaBridgeLinker);
            // Unlike the other steps, this failure is thrown out of the constructor instead of
            // being reported with a message box and an exit.
            if (_folderList.CheckAllFoldersExist() == false)
            { throw new ApplicationException("There was a problem locating one or more of the folder required by First Keys."); }
            #endregion
            #region initialise the localisation data
            ErrorLog.WriteEntry("Application: initialising localisation.", System.Diagnostics.EventLogEntryType.Information);
            try
            {
                // With no "/culture=" switch, the current culture's name (such as "en-GB") selects
                // the translations.
                if (String.IsNullOrEmpty(culture))
                    culture = System.Globalization.CultureInfo.CurrentCulture.Name;
                _localization = new FirstKeysText(culture);
            }
            catch (Exception exDesc)
            {
                ErrorLog.WriteEntry("There was an error initialising the localisation (" + exDesc.Message + ").", exDesc, System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show("Error starting First Keys", "First Keys Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                System.Environment.Exit(0);
            }
            #endregion

            // The splash window stays open through the licence check and core startup and is
            // closed only after the main window has its data context.
            SplashWindow splashWindow = new SplashWindow();
            splashWindow.DataContext = new SplashViewModel();
            splashWindow.Show();

            #region Start the First Keys plugin architecture
            // The nullable licence state has three outcomes. true carries on. false shows the
            // invalid-licence prompt and exits. null skips the inner test, because null == false
            // is false, so it logs an unknown licence state and exits with the general startup
            // error.
            bool? licenceValid = _alveniaBridgeLinker.LicenceValidated;
            if (licenceValid.HasValue == false || licenceValid == false)
            {
                if (licenceValid == false)
                {
                    MessageBox.Show(_localization.GetTranslation(Errors.InvalidLicencePrompt), _localization.GetTranslation(Errors.InvalidLicenceTitle), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    System.Environment.Exit(0);
                }
                else
                {
                    ErrorLog.WriteEntry("There was an error determining the licence state.", System.Diagnostics.EventLogEntryType.Error);
                    MessageBox.Show(_localization.GetTranslation(Errors.ErrorStartingFirstKeys), _localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK, MessageBoxImage.Stop);
                    System.Environment.Exit(0);
                }
            }

            ErrorLog.WriteEntry("Application: starting First Keys Core.", System.Diagnostics.EventLogEntryType.Information);

            try
            {
                // The folder list must be assigned before GetInstance, because the core instance
                // is obtained after it has been set.
                FKCManager.FolderList = _folderList;
                _firstKeysCore = FKCManager.GetInstance();
                if (_firstKeysCore == null) { throw new NullReferenceException(); }
            }
            catch (Exception firstKeysEx)
            {
                ErrorLog.WriteEntry("There was an error initialising First Keys Core (" + firstKeysEx.Message + ").", firstKeysEx, System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show("Error starting First Keys", "First Keys Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                System.Environment.Exit(0);
            }

            #endregion

            ErrorLog.WriteEntry(IsTeacher
                ? "Application: running in Teacher mode."
                : "Application: running in Student mode.", System.Diagnostics.EventLogEntryType.Information);

            ErrorLog.WriteEntry("Application: starting sounds and speech.", System.Diagnostics.EventLogEntryType.Information);

            #region Start the sound manager and speech manager
            // Both managers are created in one try block, so if SoundManager throws, SpeechManager
            // is never created and the application exits.
            try
            {
                _soundManager = new SoundManager();
                _speechManager = new SpeechManager();
            }
            catch (Exception soundEx)
            {
                ErrorLog.WriteEntry("There was an error initialising the sound and speech systems.", soundEx, System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show(_localization.GetTranslation(Errors.ErrorStartingFirstKeys), _localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK, MessageBoxImage.Stop);
                System.Environment.Exit(0);
            }
            #endregion

            ErrorLog.WriteEntry("Application: creating StudentWindowViewModel.", System.Diagnostics.EventLogEntryType.Information);

            // The student view model is built in both modes. In teacher mode it is wrapped by the
            // teacher view model instead of being bound directly.
            StudentWindowViewModel swViewModel = new StudentWindowViewModel();

            ErrorLog.WriteEntry("Application: ready to start application.", System.Diagnostics.EventLogEntryType.Information);

            #region Start the student/teacher windows
            try
            {
                if (IsTeacher)
                {
                    ErrorLog.WriteEntry("Application: creating teacher window.", System.Diagnostics.EventLogEntryType.Information);
                    TeacherWindow.TeacherWindow tWindow = new TeacherWindow.TeacherWindow();

                    ErrorLog.WriteEntry("Application: setting data for teacher window.", System.Diagnostics.EventLogEntryType.Information);
                    tWindow.DataContext = new TeacherWindowViewModel(swViewModel);

                    ErrorLog.WriteEntry("Application: closing splash window.", System.Diagnostics.EventLogEntryType.Information);
                    // The splash window closes before the main window is shown, once the main
                    // window has been created and given its data context.
                    splashWindow.Close();

                    ErrorLog.WriteEntry("Application: displaying teacher window.", System.Diagnostics.EventLogEntryType.Information);
                    tWindow.Show();
                }
                else
                {
                    ErrorLog.WriteEntry("Application: creating student window.", System.Diagnostics.EventLogEntryType.Information);
                    FirstKeysGui.StudentWindow.StudentWindow sWindow = new FirstKeysGui.StudentWindow.StudentWindow();

                    ErrorLog.WriteEntry("Application: settings data for student window.", System.Diagnostics.EventLogEntryType.Information);
                    sWindow.DataContext = swViewModel;

                    ErrorLog.WriteEntry("Application: closing splash window.", System.Diagnostics.EventLogEntryType.Information);
                    splashWindow.Close();

                    ErrorLog.WriteEntry("Application: displaying student window.", System.Diagnostics.EventLogEntryType.Information);
                    sWindow.Show();
                }
            }
            catch (Exception ex)
            {
                // Any exception while building or showing either main window is logged and
                // reported with the localised startup error, and the process then exits.
                ErrorLog.WriteEntry("Error starting FirstKeys application.", ex, System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show(_localization.GetTranslation(Errors.ErrorStartingFirstKeys), _localization.GetTranslation(Errors.ErrorMessageTitle), MessageBoxButton.OK, MessageBoxImage.Stop);
                System.Environment.Exit(0);
            }
            #endregion
        }
    }
}
