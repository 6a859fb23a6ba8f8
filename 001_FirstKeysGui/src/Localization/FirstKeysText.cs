using System;
using System.Collections.Generic;
using System.IO;
using FirstKeysCore;
using System.Xml;
using Globalization = System.Globalization;

namespace FirstKeysGui.Localization
{
   /// <summary>
   /// Container for all of our translated text.
   /// </summary>
   class FirstKeysText
   {
      private String _translatorImagePath = String.Empty;
      private String _translatorPartnerImagePath = String.Empty;
      private String _splashImagePath = String.Empty;
      private String _targetCulture = String.Empty;

      /// <summary>
      /// Outer key is the enum type; inner key is the enum value as an int. Filled once in the
      /// constructor.
      /// </summary>
      private Dictionary<Type, Dictionary<int, String>> _translations;
      
      /// <summary>
      /// Load text from a locale.
      /// </summary>
      /// <param name="locale"></param>
      public FirstKeysText(String locale)
      {

         // Loads every listed enum's text up front. A missing entry is logged and replaced by its
         // upper-cased enum name, so lookups of listed values never return null or empty.
         FirstKeysCore.ErrorLog.WriteEntry(
            "Loading translations for locale '" + locale + "'."
            , System.Diagnostics.EventLogEntryType.Information);

         _targetCulture = locale;
         // The GUI version of FirstKeys has a matching set of enumerations
         // to the CORE version. These should all be translated by hand

         List<Type> enumTypes = new List<Type>();
         // Only these types can be translated. GetTranslation throws for any other enum.
         enumTypes.Add(typeof(Activities));
         enumTypes.Add(typeof(AutoDescription));
         enumTypes.Add(typeof(Certificate));
         enumTypes.Add(typeof(Errors));
         enumTypes.Add(typeof(Exercises));
         enumTypes.Add(typeof(Folders));
         enumTypes.Add(typeof(General));
         enumTypes.Add(typeof(Reports));
         enumTypes.Add(typeof(SelectKeyboardWindow));
         enumTypes.Add(typeof(StudentEditor));
         enumTypes.Add(typeof(StudentWindow));
         enumTypes.Add(typeof(TeacherWindow));
         enumTypes.Add(typeof(TextLists));
         enumTypes.Add(typeof(Users));

         string localeFolder = App.FolderList[FirstKeysCore.FolderList.FirstKeysFolderIds.ApplicationLocaleFolder];
         // Slot 0 is the full locale, slot 1 the language part, slot 2 default. Earlier slots win
         // and a null slot is skipped.
         string[] locateFile = new String[3];

         // Try the full locale, then the first two letters, then the default

         try
         {
            locateFile[0] = Path.Combine(Path.Combine(localeFolder, locale)
               , "application text.xml");

            // Needs at least two characters before the hyphen. Example: "en-GB" also tries "en";
            // "fr" only tries "fr" and default.
            if (locale.IndexOf('-') > 1)
            {
               locateFile[1] = Path.Combine(Path.Combine(localeFolder, locale.Substring(0, locale.IndexOf('-')))
                  , "application text.xml");

            }

            locateFile[2] = Path.Combine(Path.Combine(localeFolder, "default")
               , "application text.xml");


         }
         catch (Exception ex)
         {
            // If building a path throws, later slots stay null. Example: a null locale leaves all
            // three empty, so every entry falls back to its enum name.
            ErrorLog.WriteEntry("Error locating translation files."
               , ex
               , System.Diagnostics.EventLogEntryType.Warning);
         }

         XmlDocument[] xmlDocs = new XmlDocument[3];

         // Attempt to load all files
         for (int fileIndex = 0; fileIndex < 3; fileIndex++)
         {
            try
            {
               if (!String.IsNullOrEmpty(locateFile[fileIndex]))
               {
                  if (File.Exists(locateFile[fileIndex]))
                  {
                     xmlDocs[fileIndex] = new XmlDocument();
                     // With no resolver, external DTDs and entities are not fetched while loading.
                     xmlDocs[fileIndex].XmlResolver = null;
                     xmlDocs[fileIndex].Load(
                        locateFile[fileIndex]);
                  }
               }
            }
            catch (Exception ex)
            {
               // A document whose Load failed stays in its slot, but its missing nodes make each
               // lookup fail and fall through, so it acts as empty.
               ErrorLog.WriteEntry("Error loading translation file."
                  , ex
                  , System.Diagnostics.EventLogEntryType.Warning);
            }
         }

         _translations = new Dictionary<Type, Dictionary<int, string>>();


         foreach (Type item in enumTypes)
         {
            Dictionary<int, string> enumTypeValues = new Dictionary<int, string>();
            _translations.Add(item, enumTypeValues);

            // Cycle the enumeration as there are some gaps and we want to know

            Array values = System.Enum.GetValues(item);

            // Assumes int-based enums; another underlying type would fail this cast. Two names
            // sharing a value would make Add throw for the duplicate key.
            foreach (int value in values)
            {
               string enumString = System.Enum.GetName(item, value);

               // Example: "ApplicationText/TextLists/NoPicture".
               string enumPath = "ApplicationText/" + item.Name + "/" + enumString;

               String translation = String.Empty;

               // Found translation takes precedence - we break at the first one we find.
               // The Try..Catch is because some of the documents may fail to load if there are errors.
               // The missing document behaves as it has no values.

               for (int fileIndex = 0; fileIndex < 3; fileIndex++)
               {
                  try
                  {
                     if (xmlDocs[fileIndex] != null)
                     {
                        // A missing node makes this throw, and the catch moves on to the next
                        // file. An empty element also falls through.
                        string fileTranslation = xmlDocs[fileIndex].SelectSingleNode(enumPath).InnerText;

                        if (!String.IsNullOrEmpty(fileTranslation))
                        {
                           translation = fileTranslation;
                           break;
                        }
                     }
                  }
                  catch
                  {

                  }
               }

               if (String.IsNullOrEmpty(translation))
               {
                  // Missing translation. We should know!

                  ErrorLog.WriteEntry("Missing translation: " + item.Name + " - " + enumString
                     , System.Diagnostics.EventLogEntryType.Warning);

                  // The upper-case name shows the missing entry on screen as well as in the log.
                  translation = enumString.ToUpper();
               }

               // Load translation into our dictionary of translations for this enum type.

               enumTypeValues.Add(value, translation);

            }
         }

         // Locate image files for splash screen, etc - also support locale/default

         _translatorImagePath = LocateImage("translator_info.png", localeFolder, locale);
         // Images use the same order as text: full locale, language part, default. An empty path
         // means none was found.
         _translatorPartnerImagePath = LocateImage("translator_partner_info.png", localeFolder, locale);
         _splashImagePath = LocateImage("splash_logo.png", localeFolder, locale);

      }

      /// <summary>
      /// Calculate image path for a specific locale
      /// </summary>
      /// <param name="imageName"></param>
      /// <param name="localeFolder"></param>
      /// <param name="locale"></param>
      /// <returns></returns>
      private string LocateImage(string imageName, string localeFolder, string locale)
      {
         // Example: "pt-BR" tries pt-BR, then pt, then default. If none exists it logs and returns
         // an empty string.
         string imagePath = 
            Path.Combine(Path.Combine(localeFolder, locale)
               , imageName);

         // Try just the leading two letters of the locale
         if (!File.Exists(imagePath) && locale.IndexOf('-') > 1)
         {
            imagePath =
            Path.Combine(Path.Combine(localeFolder, locale.Substring(0, locale.IndexOf('-'))), imageName);
         }

         // Try the default
         if (!File.Exists(imagePath))
         {
            imagePath = Path.Combine(Path.Combine(localeFolder, "default"), imageName);
         }
         
         // Give up
         if (!File.Exists(imagePath))
         {
            imagePath = String.Empty;
           
            ErrorLog.WriteEntry("Error locating logo : " + imageName
               , System.Diagnostics.EventLogEntryType.Warning);
         }

         return imagePath;
      }

      /// <summary>
      /// The path of the image file for the splash image
      /// </summary>
      public String TranslatorImagePath
      {
         get { return _translatorImagePath; }
      }

      /// <summary>
      /// The path of the image file for the splash image
      /// </summary>
      public String TranslatorPartnerImagePath
      {
         get { return _translatorPartnerImagePath; }
      }

      /// <summary>
      /// The path of the image file for the splash image
      /// </summary>
      public String SplashImagePath
      {
         get { return _splashImagePath; }
      }

      /// <summary>
      /// Get the translation for an enumeration value
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
      public string GetTranslation(Object id)
      {
         // Throws for null, a non-enum, an enum type not loaded, or a value with no entry. It
         // never returns null.
         if (id == null)
         {
            throw new ArgumentNullException("id");
         }
         Type type = id.GetType();
         if (!type.IsEnum)
         {
            throw new ArgumentException("Argument must be an enum", "id");
         }

         if (!_translations.ContainsKey(type))
         {
            throw new ArgumentOutOfRangeException("id", "id is not a member of a translated enumeration.");
         }

         Dictionary<int, string> enumTranslation = _translations[type];

         // Unboxing a boxed enum to int works only for int-based enums, matching the dictionary
         // keys.
         if (!enumTranslation.ContainsKey((int)id))
         {
            throw new ArgumentOutOfRangeException("id", "Value not translated.");
         }

         return enumTranslation[(int)id];
      }

      /// <summary>
      /// Get the translation for an enumeration value, then use string.Format to insert parameters.
      /// </summary>
      /// <param name="id"></param>
      /// <param name="args"></param>
      /// <returns></returns>
      public string GetTranslation(Object id, params Object[] args)
      {
         string translation = GetTranslation(id);
         // A translation with unmatched braces, or more placeholders than args, throws
         // FormatException. Fallback names have no placeholders, so their args are ignored.
         return String.Format(translation, args);
      }

      /// <summary>
      /// Select an appropriate format provider. Helps with date and time
      /// formatting.
      /// </summary>
      public System.IFormatProvider FormatProvider 
      { 
         get 
         {
            try
            {
               // An unknown culture name throws. It is logged, and the current thread culture's
               // date format is used instead.
               return Globalization.CultureInfo.GetCultureInfo(_targetCulture).DateTimeFormat;
            }
            catch
            {
               ErrorLog.WriteEntry("Failed to locate FormatProvider for '" + _targetCulture + "'."
               , System.Diagnostics.EventLogEntryType.Warning);
            
            }

            return System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
         }
      }
  }
}
