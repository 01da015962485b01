namespace Utilities.Common
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class to compare version string 
    /// </summary>
    public class VersionStringComparer : IComparer<string>
    {
        /// <summary>
        /// Method to compare two strings,
        /// </summary>
        /// <param name="x">First string</param>
        /// <param name="y">second string</param>
        /// <returns>
        /// 0 if Equal,
        /// +ve if X is Greater
        /// -ve if Y is greater
        /// </returns>
        public int Compare(string x, string y)
        {
            // If both string are Equal then Return Equal
            if (x == y)
            {
                // Also covers both arguments being null.
                return 0;
            }

            string[] firstStringArray = x.Split('.');
            string[] secondStringArray = y.Split('.');

            // The shorter version is padded with zeros. Missing or non-numeric parts count as 0,
            // so "1.2" equals "1.2.0", "1.a" equals "1.0", and "1.10" is greater than "1.9".
            int length = new[]
            {
            firstStringArray.Length,
            secondStringArray.Length
        }.Max();

            for (int i = 0; i < length; i++)
            {
                int f;
                if (!int.TryParse(firstStringArray.ElementAtOrDefault(i), out f))
                {
                    f = 0;
                }

                int s;
                if (!int.TryParse(secondStringArray.ElementAtOrDefault(i), out s))
                {
                    s = 0;
                }
                // The first part that differs decides the order.
                if (f > s)
                {
                    return 1;
                }

                if (s > f)
                {
                    return -1;
                }
            }

            return 0;
        }
    }
}
