using System;

namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// String helpers shared by the client's services.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Compares two strings with the invariant culture, ignoring case.
        /// </summary>
        public static bool EqualsInvariant(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
