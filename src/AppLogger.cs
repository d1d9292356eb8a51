using System;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// Hands out loggers from one factory shared by the whole process; they write to the console.
    /// </summary>
    public static class AppLogger
    {
        private static readonly ILoggerFactory Factory = LoggerFactory.Create(builder => builder.AddConsole());

        /// <summary>
        /// Returns a logger named after the given type.
        /// </summary>
        public static ILogger CreateLogger(Type? type)
        {
            return Factory.CreateLogger(type?.FullName ?? string.Empty);
        }
    }
}
