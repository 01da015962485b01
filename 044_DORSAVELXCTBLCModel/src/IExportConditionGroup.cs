/*
 * Group of export conditions; the property has no setter, but the contents of the list can change.
 */
using System.Collections.Generic;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IExportConditionGroup {
        List<IExportCondition> ExportConditions { get; }
    }
}
