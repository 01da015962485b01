/*
 * One configurable feature: its key, name, value type, visibility flags, states, related features
 * and numeric or array limits, loaded from an XmlElement. Its methods convert between display
 * values and data values, give default values and states, and find the state that matches one
 * value or several.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IConfigFeature
    {
        String Name                     { get; set; }
        String Key                      { get; set; }
        Type Type                       { get; set; }
        Boolean IsHidden                { get; set; }
        Boolean IsExtended              { get; set; }
        Boolean IsSoftwareScopeFeature  { get; }
        Boolean IsPureDisplayFeature    { get; }
        Boolean IsReservedFeature       { get; }
        IRelatedConfigFeature[] RelatedConfigFeatures{ get; set; }
        IState[] States                 { get; set; }
        INumericInfo NumericInfo        { get; set; }
        IArrayInfo ArrayInfo            { get; set; }

        String GetDisplayValue(String strDataValue);
        String GetDataValue(String strDisplayValue);
        String GetDefaultValue();
        IState GetDefaultState();
        String GetDefaultValueForHardwareFeature(string hwFeatureKey);
        IState GetState(String value);
        /// <summary>
        /// Overload for states that carry several values; IState.MatchesValues takes the same kind
        /// of string array.
        /// </summary>
        IState GetState(String[] values);
        Boolean IsAssembled();
        Boolean IsValidA2LState(String dataValue);
        void Load(XmlElement pConfigFeatureElement);
    }
}
