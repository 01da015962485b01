/*
 * A named memory layout table combination made of feature key and value states.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IMltCombination {
        String              Identifier      { get; }
        IMltFeatureState[]  FeatureStates   { get; }
        
    }
}
