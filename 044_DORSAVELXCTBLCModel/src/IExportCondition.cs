/*
 * Export condition for a key, with include and exclude condition strings.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IExportCondition {
        String Key { get; }
        String[] IncludeConditions { get; }
        String[] ExcludeConditions { get; }
    }
}
