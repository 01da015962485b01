using System.Collections.Generic;

namespace FunctionLibrary
{
    /// <summary>
    /// A dictionary whose two-key indexer sets a value: a missing key is added, an existing key is
    /// replaced only when overwrite is true (see MapHandling.Set).
    /// </summary>
    public class Map<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public TValue this[TKey key, bool overwrite]
        {
            set { this.Set(key, value, overwrite); }
        }
    }
}
