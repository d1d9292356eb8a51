using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELDEBEX.Client.Language.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// Points the application-data folder (XDG_CONFIG_HOME on Linux) at an empty temporary
        /// folder before any test runs, so that no test reads or writes the user's settings.
        /// </summary>
        [ModuleInitializer]
        internal static void UseEmptyApplicationData()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
        }
    }
}
