/*
 * Holds the current item identifier with a modified flag, and exposes the earlier identifiers as a
 * read-only history.
 */
using System;
using System.Collections.ObjectModel;

namespace Dorsavel.HWConfiguration.Framework
{
    public interface IItemIdentifierSupport
    {
        bool SetCurrentItemIdentifier(String itemIdentifier);
        String GetCurrentItemIdentifier();
        bool ItemIdentifierModified
        {
            get;
            set;
        }
        ReadOnlyCollection<String> GetItemIdentifierHistory();
    }
}
