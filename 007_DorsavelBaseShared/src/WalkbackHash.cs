using System;

namespace Dorsavel.Base.Shared
{
    /// <summary>
    /// Exception Walkback Helper Class
    /// </summary>
    internal class WalkbackHash
    {
        /// <summary>
        /// Compute an Exception walkback Hash string for Exception identification:
        /// </summary>
        /// <param name="text">input text to hash as a string</param>
        /// <returns>same as HashValue exception string value</returns>
        public static string HashString(string text)
        {
            // Decimal text of the 32-bit hash after a fixed prefix, e.g. "NetWBID10158811".
            return "NetWBID" + HashValue(text).ToString();
        }

        /// <summary>
        /// Compute an Exception walkback Hash uInt32 value for Exception identification.
        /// </summary>
        /// <param name="text">input text to hash</param>
        /// <returns>uInt32 value</returns>
        public static UInt32 HashValue(string text)
        {
            UInt32 val = 0;
            foreach (var c in text)
            {
                // Overflow wraps modulo 2^32 because the project does not use checked arithmetic.
                // Example: "ab" gives 97*104729+98 = 10158811.
                val = val * 104729 + c;
            }

            return val;
        }
    }
}
