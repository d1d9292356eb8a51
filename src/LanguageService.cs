/*
 * Loads the display names of UI languages from compiled .resources files in a Language folder
 * beside the executable. It picks the UI culture from saved registry settings or from a default,
 * and serves localized strings through a file-based ResourceManager. Init must run first: it fills
 * the locale-to-name map, creates the resource manager and applies a culture; before that
 * GetString returns empty strings and Languages cannot be read. ChangeUILanguage and
 * RefreshLanguage raise LanguageChanging and then LanguageChanged so that listeners can reload
 * their text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Language
{
    /// <summary>
    /// Language Service
    /// </summary>
    public static class LanguageService
    {
        /// <summary>
        /// Serializes each ResourceManager lookup in GetString, together with the thread-culture
        /// sync that comes before it.
        /// </summary>
        private static readonly object LockObj = new();
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Load sets this to the locale declared in the file named Language.zh-CN.resources; when
        /// no saved language exists, Init applies it and writes its name to the registry.
        /// </summary>
        public static string? DefaultLanguageCode;
        /// <summary>
        /// Stays null until Apply runs; while it is null, SetCulture leaves thread cultures
        /// unchanged.
        /// </summary>
        public static CultureInfo? CurrentUICulture;
        private static bool Initialized;
        /// <summary>
        /// Maps each locale code, taken from a file's Locale entry, to its display name, taken from
        /// its Language entry; null until Init.
        /// </summary>
        private static IDictionary<string, string>? data;
        private static ResourceManager? resourceManager;
        private static string? languageFolder;
        private static CultureInfo? initCulture;

        public static string ProductName => GetString("ProductName_StarVisionClientName");

        /// <summary>
        /// Reads data without a null check, so Init must have run first.
        /// </summary>
        public static string[] Languages => data!.Values.ToArray();

        /// <summary>
        /// LanguageChanged event
        /// </summary>
        public static event LanguageChangedDlg? LanguageChanged;

        /// <summary>
        /// LanguageChanging event
        /// </summary>
        public static event LanguageChangedDlg? LanguageChanging;

        public static void Init()
        {
            if (Initialized)
            {
                return;
            }

            // Keeps the startup culture with user overrides on; GetLanguageCode falls back to its
            // name when given an empty language name.
            initCulture = new CultureInfo(CultureInfo.CurrentCulture.Name, true);

            Logger.LogDebug("Project Culture Info:{Culture}", initCulture);

            languageFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language");
            if (!Directory.Exists(languageFolder))
            {
                Directory.CreateDirectory(languageFolder);
            }

            data = new Dictionary<string, string>();
            // With the base name Language, lookups read files named like
            // Language.<culture>.resources from this folder and fall back to parent cultures, then
            // to Language.resources.
            resourceManager = ResourceManager.CreateFileBasedResourceManager("Language", languageFolder, null);

            // Read language file
            Load(Directory.GetFiles(languageFolder, "*.resources"));

            // A saved language is applied only if its name matches a loaded display name;
            // otherwise nothing is applied here.
            if (ClientRegistry.IfOverwriteLanguageSettings)
            {
                var name = ClientRegistry.LanguageName;
                foreach (var lang in Languages)
                {
                    if (lang == name)
                    {
                        Apply(GetLanguageCode(lang));
                        break;
                    }
                }
            }
            else
            {
                // First run with no saved choice: the default language is saved to the registry,
                // so later runs take the branch above instead.
                if (DefaultLanguageCode != null)
                {
                    var name = data[DefaultLanguageCode];
                    ClientRegistry.IfOverwriteLanguageSettings = true;
                    ClientRegistry.LanguageName = name;
                    ClientRegistry.SaveGlobalization();

                    Apply(DefaultLanguageCode);
                }
            }

            // Set only at the end, so an exception partway through leaves Initialized false and a
            // later call runs Init again.
            Initialized = true;
        }

        /// <summary>
        /// Reads each file only until both the Locale and Language entries have been seen, then
        /// stops; a file that lacks either entry adds nothing. For a repeated locale, the first
        /// file's name is kept. Example: a file with Locale "de-DE" and Language "Deutsch" adds
        /// de-DE → Deutsch.
        /// </summary>
        private static void Load(IEnumerable<string> files)
        {
            foreach (var file in files)
            {
                var resourceReader = new ResourceReader(file);

                var enumerate = resourceReader.GetEnumerator();

                string? locale = null;
                string? language = null;

                while (enumerate.MoveNext())
                {
                    if ((string)enumerate.Key == "Locale")
                    {
                        locale = (string)enumerate.Value!;
                    }

                    if ((string)enumerate.Key == "Language")
                    {
                        language = (string)enumerate.Value!;
                    }

                    if (locale != null && language != null)
                    {
                        if (!data!.ContainsKey(locale))
                        {
                            data[locale] = language;
                        }

                        var resourceFileName = Path.GetFileName(file);
                        Logger.LogDebug("Found the Resource File:{File}", resourceFileName);

                        // The file name decides which file supplies the default, but the default
                        // code is whatever locale that file declares.
                        if (string.Compare(resourceFileName, "Language.zh-CN.resources",
                            StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            DefaultLanguageCode = locale;
                        }

                        break;
                    }
                }

                resourceReader.Close();
            }
        }

        /// <summary>
        /// Reverse lookup from display name to locale: it returns the first matching key, or null
        /// when no loaded language has that name.
        /// </summary>
        private static string GetLanguageCode(string language)
        {
            if (string.IsNullOrEmpty(language))
            {
                return initCulture!.Name;
            }

            return data!.Where(o => o.Value == language).Select(o => o.Key)
                .FirstOrDefault()!;
        }

        /// <summary>
        /// Only the calling thread's UI culture changes here; other threads pick it up when they
        /// call SetCulture.
        /// </summary>
        private static void Apply(string? locale)
        {
            CurrentLanguageCode = locale;
            CurrentUICulture = new CultureInfo(locale!);
            Thread.CurrentThread.CurrentUICulture = CurrentUICulture;
        }

        public static string? CurrentLanguageCode { get; private set; }
        public static string? CurrentLanguageName { get; private set; }

        public static void SetCulture()
        {
            if (CurrentUICulture != null)
            {
                if (!Equals(Thread.CurrentThread.CurrentUICulture, CurrentUICulture))
                {
                    Thread.CurrentThread.CurrentUICulture = CurrentUICulture;
                }
            }
        }

        /// <summary>
        /// The culture is applied before the events are raised, so handlers that call GetString
        /// already get text in the new language.
        /// </summary>
        public static void ChangeUILanguage(string newLanguage)
        {
            Apply(GetLanguageCode(newLanguage));
            CurrentLanguageName = newLanguage;

            LanguageChanging?.Invoke(null, newLanguage);
            LanguageChanged?.Invoke(null, newLanguage);
        }

        /// <summary>
        /// Raises both events again without changing culture. CurrentLanguageName is set only by
        /// ChangeUILanguage, so after Init alone the handlers receive null.
        /// </summary>
        public static void RefreshLanguage()
        {
            LanguageChanging?.Invoke(null, CurrentLanguageName);
            LanguageChanged?.Invoke(null, CurrentLanguageName);
        }

        /// <summary>
        /// Returns an empty string before Init, when the key is missing, or on a lookup error, and
        /// never null. The literal sequences \r\n, \r and \n are each turned into one real line
        /// break, so "A\nB" and "A\r\nB" become two lines.
        /// </summary>
        public static string GetString(string key)
        {
            if (resourceManager == null)
            {
                return string.Empty;
            }

            string? returnValue = string.Empty;
            lock (LockObj)
            {
                try
                {
                    SetCulture();
                    // An exception from the lookup is logged, and returnValue stays the empty
                    // string it started as.
                    returnValue = resourceManager.GetString(key, CurrentUICulture);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Error occurred while running the GetString method");
                }

                if (returnValue == null)
                {
                    Logger.LogDebug("String resource {Key} does not exist", key);
                }
                else
                {
                    // The combined sequence is replaced first; replacing \r first would leave the
                    // \n behind and produce two line breaks.
                    returnValue = returnValue.Replace("\\r\\n", Environment.NewLine);
                    returnValue = returnValue.Replace("\\r", Environment.NewLine);
                    returnValue = returnValue.Replace("\\n", Environment.NewLine);
                }
            }

            return returnValue ?? string.Empty;
        }

        /// <summary>
        /// Resource text that is empty counts as missing, so the default is returned for it too.
        /// </summary>
        public static string GetStringDefault(string key, string defaultValue)
        {
            var value = GetString(key);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            if (!string.IsNullOrEmpty(defaultValue))
            {
                return defaultValue;
            }

            return string.Empty;
        }

        /// <summary>
        /// Example: resource text "Saved {0} files" with args 3 gives "Saved 3 files", and a
        /// missing key yields the empty string. string.Format throws when the text refers to more
        /// arguments than were passed.
        /// </summary>
        public static string GetString(string format, params object[] args)
        {
            var value = GetString(format);
            if (value == null)
            {
                Logger.LogDebug("String resource {Key} does not exist", format);
            }

            return value != null ? string.Format(value, args) : string.Empty;
        }

        /// <summary>
        /// An empty result from the formatted lookup falls back to defaultValue, formatted with the
        /// same args.
        /// </summary>
        public static string GetStringDefault(string key, string defaultValue, params object[] args)
        {
            var value = GetString(key, args);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            if (!string.IsNullOrEmpty(defaultValue))
            {
                return string.Format(defaultValue, args);
            }

            return string.Empty;
        }
    }
}
