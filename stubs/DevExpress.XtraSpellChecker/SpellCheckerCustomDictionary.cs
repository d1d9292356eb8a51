// Stand-in for the vendor's spell-checker library, which NuGet does not serve: only the members
// that PELDEBEX.Client.Language calls.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DevExpress.XtraSpellChecker
{
    /// <summary>
    /// A user's word list: a plain-text file with one word a line.
    /// </summary>
    public class SpellCheckerCustomDictionary : ISpellCheckerDictionary
    {
        private readonly string _dictionaryPath;
        private readonly HashSet<string> _words = new HashSet<string>();

        public SpellCheckerCustomDictionary(string dictionaryPath, CultureInfo culture)
        {
            _dictionaryPath = dictionaryPath;
            Culture = culture;
        }

        public CultureInfo Culture { get; }

        /// <summary>
        /// Reads the words of the file; until then the list is empty.
        /// </summary>
        public void Load()
        {
            _words.UnionWith(File.ReadAllLines(_dictionaryPath).Select(o => o.Trim()).Where(o => o.Length > 0));
        }

        public bool Contains(string word)
        {
            return _words.Contains(word);
        }
    }
}
