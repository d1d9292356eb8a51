/*
 * Tests the language service in process, where all tests share its static state and events, and
 * through RunExample, which starts the example program as a child process with its own settings
 * folder so that a clean first start can be observed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace PELDEBEX.Client.Language.Tests
{
    /// <summary>
    /// Init runs once per process: these tests share it, and each one switches to the language it
    /// needs. The start-up test runs the example in processes of its own.
    /// </summary>
    public class LanguageServiceTests
    {
        public LanguageServiceTests()
        {
            LanguageService.Init();
        }

        [Fact]
        public void FirstStartSavesTheDefaultAndLaterStartsApplyTheSavedName()
        {
            // A fresh folder means the child's first start finds no saved settings; on Linux .NET
            // resolves the application-data folder from XDG_CONFIG_HOME, so the file lands at the
            // path below.
            var configHome = Directory.CreateTempSubdirectory().FullName;
            var settings = Path.Combine(configHome, "PELDEBEX.Client.TaticalSystem", "Globalization.txt");

            var firstStart = RunExample(configHome);
            Assert.Contains("Languages: English, 简体中文", firstStart);
            Assert.Contains("In effect: zh-CN", firstStart);
            Assert.Contains("LanguageName=简体中文", File.ReadAllText(settings));

            // Only the saved name is edited, and each run is a new process, so the second start
            // reads the changed file.
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("简体中文", "English"));
            Assert.Contains("In effect: en-US", RunExample(configHome));
        }

        [Fact]
        public void ChangeUILanguageSwitchesTextsRaisesBothEventsAndReachesOtherThreads()
        {
            var raised = new List<string>();
            LanguageChangedDlg changing = (sender, name) => raised.Add("Changing " + name);
            // Reading ProductName inside the handler records which texts are loaded at the moment
            // LanguageChanged fires.
            LanguageChangedDlg changed = (sender, name) => raised.Add("Changed " + name + " " + LanguageService.ProductName);
            LanguageService.LanguageChanging += changing;
            LanguageService.LanguageChanged += changed;
            try
            {
                LanguageService.ChangeUILanguage("English");
                LanguageService.RefreshLanguage();
            }
            finally
            {
                // The events are static, so the handlers are removed even when a call throws,
                // which keeps them out of later tests.
                LanguageService.LanguageChanging -= changing;
                LanguageService.LanguageChanged -= changed;
            }

            var once = new[] { "Changing English", "Changed English Sample Client" };
            // Each of the two calls must raise the pair in this order: Changing, then Changed with
            // the English product name.
            Assert.Equal([.. once, .. once], raised);

            LanguageService.ChangeUILanguage("简体中文");
            CultureInfo otherThreadCulture = null;
            // The new thread calls SetCulture itself, and Join makes its write to
            // otherThreadCulture visible before the assertion.
            var thread = new Thread(() =>
            {
                LanguageService.SetCulture();
                otherThreadCulture = Thread.CurrentThread.CurrentUICulture;
            });
            thread.Start();
            thread.Join();
            Assert.Equal("zh-CN", otherThreadCulture.Name);
        }

        [Fact]
        public void TextsAreFormattedAndALiteralCrLfGivesOneLineBreak()
        {
            // The language is set here because an earlier test may have left Chinese in effect.
            LanguageService.ChangeUILanguage("English");

            Assert.Equal("Welcome, Ann.", LanguageService.GetString("Greeting", "Ann"));
            Assert.Equal("First line" + Environment.NewLine + "Second line", LanguageService.GetString("About"));
        }

        [Fact]
        public void AMissingKeyGivesAnEmptyStringOrTheDefaultFormattedWithTheArgs()
        {
            Assert.Equal(string.Empty, LanguageService.GetString("NoSuchKey"));
            Assert.Equal("Hello Ann", LanguageService.GetStringDefault("NoSuchKey", "Hello {0}", "Ann"));
        }

        /// <summary>
        /// Standard output is read to the end before WaitForExit, so a full pipe buffer cannot
        /// stall the child; the XDG_CONFIG_HOME override applies to the child only.
        /// </summary>
        private static string RunExample(string configHome)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.dll"));
            start.Environment["XDG_CONFIG_HOME"] = configHome;
            using var process = Process.Start(start)!;
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
