/*
 * One feature key and value inside a memory layout table combination.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model {
    public interface IMltFeatureState {
        String    FeatureKey      { get; }
        String    FeatureValue    { get; }
    }
}
