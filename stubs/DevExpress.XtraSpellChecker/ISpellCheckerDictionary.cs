// Stand-in for the vendor's spell-checker library, which NuGet does not serve: only the members
// that PELDEBEX.Client.Language calls.
using System.Globalization;

namespace DevExpress.XtraSpellChecker
{
    /// <summary>
    /// A word source that a spell checker consults for one culture.
    /// </summary>
    public interface ISpellCheckerDictionary
    {
        /// <summary>
        /// The culture whose text the dictionary checks.
        /// </summary>
        CultureInfo Culture { get; }

        /// <summary>
        /// Whether the dictionary holds the word, so that a spell checker accepts it.
        /// </summary>
        bool Contains(string word);
    }
}
