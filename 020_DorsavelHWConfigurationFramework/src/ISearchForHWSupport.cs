/*
 * Updates an item from a hardware search result string, reporting success as a bool.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    public interface ISearchForHWSupport
    {
        bool UpdateFromSearchResult(string searchResult);
    }
}
