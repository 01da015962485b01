/*
 * Copies a search result's SYSTEM_ADDRESS entry to an initializer as its current item identifier.
 * Returns false and leaves the initializer untouched when the key is absent.
 */
using System;
using System.Collections.Generic;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    public static class SearchResultHandler
    {
        public static System.Boolean ExtractItemIdentifier(IItemIdentifierSupport initializer, Dictionary<String, String> searchResult)
        {
            String systemAddress;
            if (searchResult.TryGetValue("SYSTEM_ADDRESS", out systemAddress))
            {
                initializer.SetCurrentItemIdentifier(systemAddress);
                return true;
            }
            return false;
        }
    }
}
