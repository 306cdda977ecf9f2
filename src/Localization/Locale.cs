/*
 * Supplies user-facing message strings for the current UI culture through one lazily created
 * Locale instance. On the first read of CurrentLocale, GetLocale looks for a subclass by a type
 * name built from the thread's UI culture: first the full IETF tag, then the two-letter language,
 * then this base class. It creates the type it finds with its public parameterless constructor.
 * Subclasses override the virtual string properties, and callers fill the {0} placeholders with
 * string.Format.
 */
using System;
using System.Linq;

namespace HPProgrammableKeyAppLoader.Localization
{
    class Locale
    {
        /// <summary>
        /// Stays null until the first CurrentLocale read. It is also left null if the type found is
        /// not a Locale, because the "as" cast then yields null, and every later read repeats the
        /// lookup.
        /// </summary>
        static Locale _currentLocale;

        public static Locale CurrentLocale
        {
            get
            {
                if (_currentLocale == null)
                {
                    GetLocale();
                }
                return _currentLocale;
            }

            private set
            {
                _currentLocale = value;
            }
        }

        /// <summary>
        /// Get local
        /// </summary>
        static void GetLocale()

        {
            // Dashes become underscores so the tag can form a namespace segment; for example,
            // culture fr-CA is looked up as HPProgrammableKeyAppLoader.Localization.fr_CA.Locale.
            // Type.GetType with a name that has no assembly part returns null when no such type
            // exists.
            Type localeType = Type.GetType("HPProgrammableKeyAppLoader.Localization." +
                System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag.Replace("-", "_") + ".Locale");
            if (null == localeType)
            {
                // Falls back to the lowercased two-letter language, so fr-CA is then tried as
                // HPProgrammableKeyAppLoader.Localization.fr.Locale.
                localeType = Type.GetType("HPProgrammableKeyAppLoader.Localization." +
                       System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() + ".Locale");
                if (null == localeType)
                {
                    // The last resort is this base class, so the strings declared below apply.
                    localeType = Type.GetType("HPProgrammableKeyAppLoader.Localization.Locale");
                }
            }
            // Set Locale
            CurrentLocale = Activator.CreateInstance(localeType) as Locale;
        }

        /// <summary>
        /// Base Resource Strings String
        /// </summary>
        #region "RESOURCE_STRINGS"
        public virtual string ID_CREATE_PROC_FAIL { get; } = "Failed to launch application \"{0}\". Remove this application from Programmable Key configuration list to avoid the notification.";
        public virtual string ID_HP_PK_NOT_FOUND { get; } = "{0} is not installed. Please install the app from Microsoft Store or from IXVEVO Downloads.";
        public virtual string ID_WIN32_APP_NOT_FOUND { get; } = "Application \"{0}\" is not found at its install location. Please remove the application from Programmable Key configuration list or manually install the missing application.";
        public virtual string ID_FILE_NOT_FOUND { get; } = "File \"{0}\" is not found at its configured location. Update Programmable Key configuration to locate its correct path or remove it from the list.";
        public virtual string ID_WEBSITE_NOT_FOUND { get; } = "Could not open web URL \"{0}\". Update Programmable Key configuration to correct the web URL or remove it from the list.";
        public virtual string ID_FOLDER_NOT_FOUND { get; } = "Folder \"{0}\" is not found at its configured location. Update Programmable Key configuration to locate its correct path or remove it from the list.";
        public virtual string ID_INPUT_TEXT_FAILED { get; } = "IXVEVO Programmable Key could not copy configured text to the foreground window. Update Programmable Key Configration to avoid notification";
        public virtual string ID_SYSTEM_INFORMATION { get; } = "System Information:";
        public virtual string ID_MESSAGE_BOX_TITLE { get; } = "IXVEVO Programmable Key";
        public virtual string ID_GENERIC_MESSAGE { get; } = "We encountered problem with executing the tasks.";
        public virtual string ID_INPUT_KEYSEQ_TIMEOUT { get; } = "Key Sequence time out occured because user continued pressing the key beyond the timeout value";

        #endregion

        public Locale() { }
    }
}
