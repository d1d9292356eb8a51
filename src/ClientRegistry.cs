using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The current user's saved language choice. Both values live in one plain-text file of
    /// "Name=Value" lines under the application-data folder, read once when the class is first
    /// used; before anything is saved they are false and null.
    /// </summary>
    public static class ClientRegistry
    {
        private static readonly string SettingsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
                Environment.SpecialFolderOption.Create),
            "PELDEBEX.Client.TaticalSystem", "Globalization.txt");

        private static readonly IDictionary<string, string> Saved = File.Exists(SettingsFile)
            ? File.ReadAllLines(SettingsFile).Select(o => o.Split('=', 2)).Where(o => o.Length == 2)
                .ToDictionary(o => o[0], o => o[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// Whether LanguageName is applied at start-up.
        /// </summary>
        public static bool IfOverwriteLanguageSettings { get; set; } =
            Saved.TryGetValue(nameof(IfOverwriteLanguageSettings), out var value) && bool.Parse(value);

        /// <summary>
        /// The display name of the chosen language, for example "English".
        /// </summary>
        public static string? LanguageName { get; set; } =
            Saved.TryGetValue(nameof(LanguageName), out var value) ? value : null;

        /// <summary>
        /// Writes both values to the settings file, creating its folder when needed.
        /// </summary>
        public static void SaveGlobalization()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile)!);
            File.WriteAllLines(SettingsFile, new[]
            {
                nameof(IfOverwriteLanguageSettings) + "=" + IfOverwriteLanguageSettings,
                nameof(LanguageName) + "=" + LanguageName
            });
        }
    }
}
