/*
 * Memory layout table: the config feature keys and the feature combinations listed for them.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IMemoryLayoutTable {
        String[] ConfigFeatureKeys          { get; }
        IMltCombination[] FeatureCombinations         { get; }
    }
}
