/*
 * Checks the dictionaries returned for a culture: first a Hunspell dictionary for that culture,
 * then the user's word list from the application-data folder, then a neutral dictionary whose
 * culture is the invariant one. A culture with no region gets only the neutral dictionary. Init
 * runs before each test.
 */
using System;
using System.Globalization;
using System.IO;
using DevExpress.XtraSpellChecker;
using Xunit;

namespace PELDEBEX.Client.Language.Tests
{
    public class SpellCheckDictionaryServiceTests
    {
        public SpellCheckDictionaryServiceTests()
        {
            SpellCheckDictionaryService.Init();
        }

        [Fact]
        public void ReturnsTheCultureDictionaryThenTheUsersWordListThenTheNeutralOne()
        {
            var dictionaries = SpellCheckDictionaryService.GetSpellCheckDictionaries(new CultureInfo("de-AT"));

            Assert.Collection(dictionaries,
                dictionary =>
                {
                    Assert.IsType<HunspellDictionary>(dictionary);
                    Assert.Equal("de-AT", dictionary.Culture.Name);
                    Assert.True(dictionary.Contains("Tag"));
                    Assert.False(dictionary.Contains("hello"));
                },
                dictionary =>
                {
                    Assert.IsType<SpellCheckerCustomDictionary>(dictionary);
                    // No de_AT word-list file is written in the temporary folder, so this entry is
                    // present but rejects every word checked here.
                    Assert.False(dictionary.Contains("Tag"));
                },
                dictionary =>
                {
                    Assert.Equal(CultureInfo.InvariantCulture, dictionary.Culture);
                    Assert.True(dictionary.Contains("hello"));
                    Assert.False(dictionary.Contains("Tag"));
                });
        }

        [Fact]
        public void AnExactCultureFolderWinsOverASibling()
        {
            // Index 0 is the culture's Hunspell dictionary; the test expects de-DE's own folder to
            // be used rather than a related de culture's.
            var dictionary = SpellCheckDictionaryService.GetSpellCheckDictionaries(new CultureInfo("de-DE"))[0];

            Assert.True(dictionary.Contains("Straße"));
            Assert.False(dictionary.Contains("Strasse"));
        }

        [Fact]
        public void ACultureWithNoRegionGetsNoWordList()
        {
            var dictionary = Assert.Single(SpellCheckDictionaryService.GetSpellCheckDictionaries(new CultureInfo("de")));

            Assert.True(dictionary.Contains("hello"));
        }

        [Fact]
        public void WordsInTheUsersListAreAccepted()
        {
            // This resolves into the temporary folder that TestSetup set, so the file written here
            // stays there for the rest of the run.
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "PELDEBEX.Client.TaticalSystem", "Dictionary");
            Directory.CreateDirectory(folder);
            // The file name carries the culture with an underscore, de_CH for de-CH.
            File.WriteAllLines(Path.Combine(folder, "PELDEBEX.Client.de_CH.dic"), new[] { "Grüezi" });

            var wordList = SpellCheckDictionaryService.GetSpellCheckDictionaries(new CultureInfo("de-CH"))[1];

            Assert.True(wordList.Contains("Grüezi"));
        }
    }
}
