/*
 * Accepts suggested new values per parameter XPath, reports whether any exist, and returns them as
 * a single string.
 */
using System;

namespace Dorsavel.HWConfiguration.Framework
{
    public interface ISuggestChanges
    {
        bool HasChanges
        {
            get;
        }

        String GetSuggestedChanges();

        void SuggestNewValue(String parameterXPath, String suggestedValue);
    }
}
