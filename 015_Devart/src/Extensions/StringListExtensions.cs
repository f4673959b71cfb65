/*
 * Returns each section key that starts with the prefix, in the map's sorted key order, as a new
 * list. The match uses culture-sensitive StartsWith.
 */
using System.Collections.Generic;
using IncludedSections;

namespace Extensions
{
    internal static class StringListExtensions
    {
        public static IEnumerable<string> FilterKeysByPrefix(this IncludedSectionMap sections, string prefix)
        {
            var keys = new List<string>();

            foreach (var kvp in sections)
            {
                if (kvp.Key.StartsWith(prefix))
                {
                    keys.Add(kvp.Key);
                }
            }

            return keys;
        }
    }
}
