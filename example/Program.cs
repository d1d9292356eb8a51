/*
 * Exercises the client's language services and prints what they return. It initializes
 * LanguageService, and if an argument is given it switches the UI language to the first one. It
 * then looks up strings, including a missing key with a default, and initializes the add-in
 * service from the program's folder. With a second argument, it loads that culture's spell-check
 * dictionaries and prints which of the remaining words each accepts.
 */
using System;
using System.Globalization;
using System.Linq;

namespace PELDEBEX.Client.Language.Example
{
    /// <summary>
    /// Does the part of the desktop client and the Outlook add-in: calls the services the way they
    /// do, on the sample data in the Language folder beside the program.
    /// Usage: example [language] [culture word...]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            LanguageService.Init();
            Console.WriteLine("Languages: " + string.Join(", ", LanguageService.Languages));
            Console.WriteLine("In effect: " + LanguageService.CurrentLanguageCode);

            if (args.Length > 0)
            {
                // The handler is attached before the change so that any LanguageChanged raised by
                // it is printed.
                LanguageService.LanguageChanged += (sender, newLanguage) =>
                    Console.WriteLine("LanguageChanged: " + newLanguage);
                LanguageService.ChangeUILanguage(args[0]);
            }

            Console.WriteLine("ProductName: " + LanguageService.ProductName);
            Console.WriteLine(LanguageService.GetString("Greeting", "Ann"));
            Console.WriteLine(LanguageService.GetString("About"));
            Console.WriteLine(LanguageService.GetStringDefault("NoSuchKey", "Default for {0}", "NoSuchKey"));

            OutlookAddinLanguageService.init(AppDomain.CurrentDomain.BaseDirectory);
            Console.WriteLine("Add-in: " + OutlookAddinLanguageService.GetString("SendButton"));

            if (args.Length > 1)
            {
                SpellCheckDictionaryService.Init();
                // Words start at the third argument: "example de de-DE Haus" checks only "Haus".
                var words = args.Skip(2).ToArray();
                foreach (var dictionary in SpellCheckDictionaryService.GetSpellCheckDictionaries(new CultureInfo(args[1])))
                {
                    Console.WriteLine(dictionary.GetType().Name + " [" + dictionary.Culture.Name + "] accepts: " +
                                      string.Join(" ", words.Where(dictionary.Contains)));
                }
            }
        }
    }
}
