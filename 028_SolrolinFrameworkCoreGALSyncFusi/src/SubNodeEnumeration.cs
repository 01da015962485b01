using System.Collections.Generic;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    /// <summary>
    /// Lets foreach walk the sub node enumerator that IExtensionManagerNode.SubNodes hands out.
    /// </summary>
    internal static class SubNodeEnumeration
    {
        public static Dictionary<TKey, TValue>.Enumerator GetEnumerator<TKey, TValue>(this Dictionary<TKey, TValue>.Enumerator enumerator)
        {
            return enumerator;
        }
    }
}
