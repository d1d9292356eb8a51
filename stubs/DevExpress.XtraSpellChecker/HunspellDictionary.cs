// Stand-in for the vendor's spell-checker library, which NuGet does not serve: only the members
// that PELDEBEX.Client.Language calls.
using System.Globalization;
using WeCantSpell.Hunspell;

namespace DevExpress.XtraSpellChecker
{
    /// <summary>
    /// A dictionary read from a Hunspell .dic word file and its .aff affix rules.
    /// </summary>
    public class HunspellDictionary : ISpellCheckerDictionary
    {
        private WordList _wordList;

        public CultureInfo Culture { get; set; }

        public string DictionaryPath { get; set; }

        public string GrammarPath { get; set; }

        /// <summary>
        /// Reads both files; until then no word is held.
        /// </summary>
        public void Load()
        {
            _wordList = WordList.CreateFromFiles(DictionaryPath, GrammarPath);
        }

        public bool Contains(string word)
        {
            return _wordList != null && _wordList.Check(word);
        }
    }
}
