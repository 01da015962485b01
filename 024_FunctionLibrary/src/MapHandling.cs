/*
 * Dictionary extension methods that insert a key when it is absent and replace an existing value
 * only when overwrite is set.
 */
using System.Collections.Generic;


namespace FunctionLibrary
{
    public static class MapHandling
    {
        public static void Set<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value, bool overwrite)
        {
            if (dictionary.ContainsKey(key))
            {
                if (overwrite)
                {
                    dictionary[key] = value;
                }
            }
            else
            {
                dictionary.Add(key, value);
            }
        }

        public static void SetRange<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, (TKey, TValue)[] pairs, bool overwrite)
        {
            // Pairs are applied in order, so for a key repeated in pairs the first value wins
            // without overwrite and the last value wins with it.
            foreach ((TKey key, TValue value) in pairs)
            {
                Set(dictionary, key, value, overwrite);
            }

        }
    }
}
