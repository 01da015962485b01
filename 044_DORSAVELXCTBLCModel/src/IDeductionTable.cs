/*
 * Derives the value of one config feature from the values of source features; DeduceConfigFeatures
 * works on a key-to-value dictionary that the caller passes in.
 */
using System;
using System.Collections.Generic;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IDeductionTable {
        String                      ConfigFeatureKey    { get; }
        String[]                    SourceFeatureKeys   { get; }
        IDeductionValue[]           Values              { get; }
        void DeduceConfigFeatures(IDictionary<String, String> features);
    }
}
