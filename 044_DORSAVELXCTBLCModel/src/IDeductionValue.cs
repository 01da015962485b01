/*
 * One deduction row: the source values and the config feature value they give.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IDeductionValue {
        String[]    SourceValues        { get; }
        String      ConfigFeatureValue  { get; }
    }
}
