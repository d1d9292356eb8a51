/*
 * Builds, for each culture, the list of DevExpress spell-checker dictionaries to use. The list
 * holds a Hunspell dictionary matched from the Language\Dictionary folder, a per-user custom word
 * list under the roaming application-data folder, and the en_US Hunspell dictionary last. Init
 * must run before GetSpellCheckDictionaries, because it sets the folder path, the two caches, the
 * en_US dictionary and the list of cultures that have a dictionary folder. Each dictionary found
 * is cached by the requested culture and reused on later calls.
 */
using System;
using DevExpress.XtraSpellChecker;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Language
{
    public static class SpellCheckDictionaryService
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        private static string _dictionaryPath;
        private static IList<CultureInfo> _supportedCultures;
        private static ISpellCheckerDictionary _invariantLanguageDictionary;

        /// <summary>
        /// Cache of Hunspell dictionaries by requested culture; a culture with no match is not
        /// cached, so it is probed again on the next call.
        /// </summary>
        private static IDictionary<CultureInfo, ISpellCheckerDictionary> _addedCustomDictionaries;
        /// <summary>
        /// Cache of per-user word lists; a culture with a hyphen in its name gets an entry on its
        /// first request, even before its file exists.
        /// </summary>
        private static IDictionary<CultureInfo, ISpellCheckerDictionary> _addedCustomDictionariesForRemote;

        public static void Init()
        {
            _dictionaryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language");
            _addedCustomDictionaries = new Dictionary<CultureInfo, ISpellCheckerDictionary>();
            _addedCustomDictionariesForRemote = new Dictionary<CultureInfo, ISpellCheckerDictionary>();
            // Loaded under the invariant culture so that it is added for any requested culture; it
            // is null when the en_US files are missing, and that null is still appended to each
            // result.
            _invariantLanguageDictionary = LoadDictionaryByCulture(CultureInfo.InvariantCulture, "en_US");
            // Needs the Language\Dictionary folder to exist, because Directory.GetDirectories
            // throws when it is missing.
            _supportedCultures = FindSupportedDictionaries();
        }

        /// <summary>
        /// The result holds the culture's Hunspell dictionary, then the user word list, then en_US;
        /// either of the first two is left out when it cannot be found.
        /// </summary>
        public static IList<ISpellCheckerDictionary> GetSpellCheckDictionaries(CultureInfo cultureInfo)
        {
            IList<ISpellCheckerDictionary> result = new List<ISpellCheckerDictionary>();
            // 加入Language\Dictionary配下的字典

            if (_addedCustomDictionaries.TryGetValue(cultureInfo, out var addedCustomDictionary))
            {
                result.Add(addedCustomDictionary);
            }
            else
            {
                var customDictionary = GetCustomDictionary(cultureInfo);
                if (customDictionary != null)
                {
                    _addedCustomDictionaries[cultureInfo] = customDictionary;
                    result.Add(customDictionary);
                }
            }

            // 加入对Remote查看器用的定义
            if (_addedCustomDictionariesForRemote.TryGetValue(cultureInfo, out var addedCustomDictionaryRemote))
            {
                result.Add(addedCustomDictionaryRemote);
            }
            else
            {
                var customDictionary = GetCustomDictionaryForRemote(cultureInfo);
                if (customDictionary != null)
                {
                    _addedCustomDictionariesForRemote[cultureInfo] = customDictionary;
                    result.Add(customDictionary);
                }
            }

            result.Add(_invariantLanguageDictionary);
            return result;
        }

        private static ISpellCheckerDictionary GetCustomDictionary(CultureInfo cultureInfo)
        {
            // An exact name match is tried first, then any supported culture with the same parent.
            // Example: with only a de_DE folder, a request for de-AT has no exact match, but both
            // parents are "de", so the de_DE files are loaded and tagged as de-AT.
            var specificCulture = _supportedCultures.FirstOrDefault(o => o.Name == cultureInfo.Name) ??
                _supportedCultures.FirstOrDefault(o => o.Parent.Name == cultureInfo.Parent.Name);
            if (specificCulture == null)
            {
                return null;
            }

            return LoadDictionaryByCulture(cultureInfo, specificCulture.Name);
        }

        private static ISpellCheckerDictionary LoadDictionaryByCulture(CultureInfo cultureInfo, string dictionaryName)
        {
            // Example: de-DE becomes de_DE, which gives Language\Dictionary\de_DE\de_DE.dic and
            // de_DE.aff; both files must exist or null is returned.
            dictionaryName = dictionaryName.Replace('-', '_');
            var dictionaryFolder = Path.Combine(_dictionaryPath, "Dictionary");
            var dictionaryFilePath = Path.Combine(dictionaryFolder, dictionaryName, dictionaryName + ".dic");
            var grammarFilePath = Path.Combine(dictionaryFolder, dictionaryName, dictionaryName + ".aff");
            if (!File.Exists(dictionaryFilePath) || !File.Exists(grammarFilePath))
            {
                return null;
            }

            Logger.LogInformation("Loading Dictionary[{DictionaryName}]", dictionaryName);
            Logger.LogInformation("Dictionary storage directory:[{DictionaryFolder}]", dictionaryFolder);
            var cultureDictionary = new HunspellDictionary
            {
                Culture = cultureInfo,
                DictionaryPath = dictionaryFilePath,
                GrammarPath = grammarFilePath
            };
            cultureDictionary.Load();
            return cultureDictionary;
        }

        /// <summary>
        /// A culture name with no region part, such as the neutral "de" or the invariant culture,
        /// has no word list file name, so null is returned.
        /// </summary>
        private static ISpellCheckerDictionary GetCustomDictionaryForRemote(CultureInfo cultureInfo)
        {
            var cultureNameParts = cultureInfo.Name.Split('-');
            if (cultureNameParts.Length < 2)
            {
                return null;
            }

            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "PELDEBEX.Client.TaticalSystem", "Dictionary");
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            
            // Only the first two name parts are used: de-DE gives PELDEBEX.Client.de_DE.dic, and
            // zh-Hans-CN gives PELDEBEX.Client.zh_Hans.dic.
            var dictionaryFilePath = Path.Combine(filePath, @"PELDEBEX.Client." + cultureNameParts[0] + "_" + cultureNameParts[1] + ".dic");
            Logger.LogInformation("RemoteLogging, the点检字典路径为:{DictionaryFilePath}", dictionaryFilePath);

            // The dictionary object is returned even when its file does not exist yet; only an
            // existing file is loaded.
            var customDictionary = new SpellCheckerCustomDictionary(dictionaryFilePath, cultureInfo);
            if (File.Exists(dictionaryFilePath))
            {
                customDictionary.Load();
            }
            return customDictionary;
        }

        /// <summary>
        /// Folder names use underscores, so they are turned back into culture names. en-US is
        /// skipped because it is already loaded as the invariant dictionary. Names that are not
        /// .NET cultures are dropped, and matching ignores case.
        /// </summary>
        private static IList<CultureInfo> FindSupportedDictionaries()
        {
            var dictionaryNames = Directory.GetDirectories(Path.Combine(_dictionaryPath, "Dictionary"));
            var existingDictionaries = dictionaryNames
                .Select(Path.GetFileName)
                .Select(x => x.Replace('_', '-'))
                .Where(x => !x.EqualsInvariant("en-US"))
                .ToList();
            return CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(o => existingDictionaries.Contains(o.Name, StringComparer.InvariantCultureIgnoreCase))
                .ToList();
        }
    }
}
