/*
 * Names each piece of translated interface text as an enum member, grouped by the window or topic
 * that shows it. Callers pass a member to App.Localization.GetTranslation, as ActivityDescription
 * and the translation lists do. The key looked up is built from the enum's name and the member's
 * name, so renaming either one changes the text that is read, and each locale's file then needs
 * the same change.
 */
namespace FirstKeysGui.Localization
{
   // The keys of the application text that FirstKeysText loads: each value is read from
   // ApplicationText/<enum>/<value> in the locale's "application text.xml".
   public enum Activities
   {
      WindowTitle,
      Name,
      GapHeader,
      GapLetters,
      GapList,
      GapInstruct,
      Shuffle,
      Keyboard,
      SelectActivityPrompt,
      NewActivityDefault,
      NewActivityPrompt,
      NewActivityTitle,
      CopyActivityPrompt,
      CopyActivityTitle,
      DeleteActivityPrompt,
      DeleteActivityTitle,
      /// <summary>
      /// These six match the six GapFinderIds that GapFinderTranslations lists. A new core id needs
      /// a member here and an entry there.
      /// </summary>
      GapFinderFirstLetter,
      GapFinderAllButFirst,
      GapFinderAllLetters,
      GapFinderEveryOtherLetter,
      GapFinderFromGapList,
      GapFinderUserSelected,
      /// <summary>
      /// ShowKeysTranslations pairs these two with ShowKeys.Typing and ShowKeys.Gaps.
      /// </summary>
      ShowKeysTyping,
      ShowKeysGaps
   }

   /// <summary>
   /// Sentence parts that ActivityDescription.AutoDescription joins with single spaces: one gap
   /// sentence, then one order sentence, then one keyboard sentence. For example, FirstLetter,
   /// RandomOrder and ShowKeysTyping together give one description.
   /// </summary>
   public enum AutoDescription
   {
      FirstLetter,
      AllButFirst,
      AllLetters,
      EveryOtherLetter,
      /// <summary>
      /// The only member translated with an argument: the activity's gap list joined with ", ", or
      /// the empty string when there is no list. A list of "sh" and "ch" is passed as "sh, ch".
      /// </summary>
      FromGapList,
      /// <summary>
      /// Chosen for GapFinderIds.UserSelected and also for any id the switch in AutoDescription
      /// does not name.
      /// </summary>
      UserSelected,
      RandomOrder,
      ListOrder,
      /// <summary>
      /// ShowKeysGaps is used only when KeyboardStyle is ShowKeys.Gaps. Every other style gets
      /// ShowKeysTyping.
      /// </summary>
      ShowKeysTyping,
      ShowKeysGaps
   }

   public enum Certificate
   {
      WindowTitle,
      Name,
      Exercise,
      LetterRules,
      TextList,
      DateAndTime
   }

   public enum Errors
   {
      ErrorMessageTitle,
      ErrorStartingFirstKeys,
      InvalidLicencePrompt,
      InvalidLicenceTitle,
      ErrorCopyingActivity,
      ErrorCopyingTextList,
      ErrorCreatingActivity,
      ErrorCreatingExercise,
      ErrorCreatingFolder,
      ErrorCreatingTextList,
      ErrorDeletingActivity,
      ErrorDeletingFolder,
      ErrorDeletingTextList,
      ErrorEditingTextList,
      ErrorRenamingExercise,
      ErrorRenamingFolder,
      ErrorRenamingTextList,
      ErrorSavingActivity,
      ErrorSavingStudent,
      InvalidActivityPrompt,
      InvalidTextListPrompt,
      InvalidExercisePrompt1,
      ValidExercisePrompt
   }

   public enum Exercises
   {
      NewExerciseDefault,
      NewExercisePrompt,
      NewExerciseTitle,
      RenameExercisePrompt,
      RenameExerciseTitle,
      DeleteExercisePrompt,
      DeleteExerciseTitle
   }

   public enum Folders
   {
      NewFolderDefault,
      NewFolderPrompt,
      NewFolderTitle,
      RenameFolderPrompt,
      RenameFolderTitle,
      DeleteFolderPrompt,
      DeleteFolderTitle
   }

   public enum General
   {
      OK,
      Cancel,
      Next,
      Start,
      Print,
      InvalidNamePrompt,
      InvalidNameTitle,
      CopyrightLabel,
      AlveniaInfoLabel,
      SensorySoftwareInfoLabel,
      TranslatorInfoLabel,
      TranslatorPartnerInfoLabel
   }

   public enum Reports
   {
      WindowTitle,
      StudentNameTitle,
      DateAndTimeTitle,
      ExerciseTitle,
      ActivityTitle,
      TextListTitle,
      ExerciseTextHeader,
      StudentTypingHeader,
      CommentHeader,
      StarGoldDescription,
      StarSilverDescription,
      StarBronzeDescription,
      StarBlackDescription,
      Today,
      DeleteReportPrompt,
      DeleteReportTitle
   }

   public enum SelectKeyboardWindow
   {
   }

   public enum StudentEditor
   {
      WindowTitle,
      GeneralTab,
      RulesTab,
      KeyboardTab,
      ScoringTab,
      AboutMeTitle,
      NamePrompt,
      PicturePrompt,
      ChangePicturePrompt,
      HighContrastOption,
      GapStyleTitle,
      PreviewGapsTitle,
      PreviewGaps,
      SpeechSoundTitle,
      SpeechSoundDescription,
      SpeakAtStartOption,
      KeyAppearanceTitle,
      ClickToTypeTitle,
      SelectKeyboardLayoutTitle,
      SelectKeyboardLayoutDescription,
      SelectKeyboardLayoutButton,
      ExcellentTitle,
      ExcellentMessage,
      GoodTitle,
      GoodMessage,
      CorrectTitle,
      CorrectMessage,
      IncorrectTitle,
      IncorrectMessage,
      /// <summary>
      /// GapStylesTranslations shows these three for GapStyle.Ghosted, Dash and Underscore.
      /// </summary>
      GapStyleGhosted,
      GapStyleDash,
      GapStyleUnderscore,
      /// <summary>
      /// KeyboardCaseTranslations pairs KeyboardUpperCase with true and KeyboardLowerCase with
      /// false. ClickToTypeTranslations pairs ClickToTypeOn and ClickToTypeOff with true and false
      /// in the same way.
      /// </summary>
      KeyboardUpperCase,
      KeyboardLowerCase,
      ClickToTypeOn,
      ClickToTypeOff,
      /// <summary>
      /// SoundOptionTranslations uses these four, one each for SoundEffects.None, Letters, Phonics
      /// and Sounds.
      /// </summary>
      SoundNone,
      SoundLetters,
      SoundPhonics,
      SoundSounds
   }

   public enum StudentWindow
   {
      WindowTitle,
      ExerciseWindowTitle,
      UserMessage1,
      UserMessage2,
      ExistingUserTitle,
      NewUserTitle,
      NewUserName,
      ChangePictureButton,
      GuestUserTitle,
      GuestName,
      GuestUserMessage,
      ExerciseMessageGuest,
      ExerciseMessageOther,
      StartExerciseTitle,
      StartExerciseButton,
      OtherOptionsTitle,
      BackToStart,
      WelcomeMessage,
      ActivityFirst,
      TextListFirst,
      GoBackOption,
      ActivityMessage,
      SelectActivityPrompt,
      TextListMessage,
      SelectTextListPrompt,
      WaitingMessage
   }

   public enum TeacherWindow
   {
      AddStudentTitle,
      AddStudentButton,
      EditStudentButton,
      DeleteStudentButton,
      ViewDetailButton,
      ReportsHeader,
      DateHeader,
      ScoreHeader,
      ExerciseColumn,
      ActivityColumn,
      TextListColumn,
      ViewCertificateButton,
      ViewReportButton,
      DeleteReportButton,
      NewActivityButton,
      SelectActivityButton,
      EditActivityButton,
      CopyActivityButton,
      DeleteActivityButton,
      NewFolderButton,
      RenameFolderButton,
      DeleteFolderButton,
      NewExerciseButton,
      RenameExerciseButton,
      DeleteExerciseButton,
      SelectExercisePrompt,
      ActivityHeader,
      ChooseActivityButton,
      SelectActivityTitle,
      TextListHeader,
      ChooseTextListButton,
      SelectTextListTitle,
      TextListTitle,
      NewTextListButton,
      ChooseTextListPrompt,
      StudentsTab,
      ActivitiesTab,
      ExercisesTab,
      TextListsTab,
      InformationTab,
      TryExercisesTab,
      EditTextListButton,
      RenameTextListButton,
      CopyTextListButton,
      DeleteTextListButton
   }

   public enum TextLists
   {
      WindowTitle,
      TextTitle,
      AddItem,
      AddItemButton,
      RemoveTextTitle,
      NoCurrentItem,
      Number,
      Language,
      SymbolsTab,
      PicturesTab,
      SelectedGapsTitle,
      Search,
      NoPicture,
      ParentFolder,
      MyPicturesFolder,
      SharedPicturesFolder,
      AlveniaPicturesFolder,
      Description,
      SelectTextListPrompt,
      NewTextListDefault,
      NewTextListPrompt,
      NewTextListTitle,
      RenameTextListPrompt,
      RenameTextListTitle,
      CopyTextListPrompt,
      CopyTextListTitle,
      DeleteTextListPrompt,
      DeleteTextListTitle
   }

   public enum Users
   {
      DeleteUserPrompt,
      DeleteUserTitle
   }
}
