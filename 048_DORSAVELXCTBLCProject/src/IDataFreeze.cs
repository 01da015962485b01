/*
 * Declares the data-freeze settings. It has an enable switch, an availability flag, and features
 * read and written by string key, where one key may hold several indexed values. It fills from a
 * Model-side IDataFreezeModel or an ETK_XETK_DATA and writes back with ExtractDataTo.
 * AfterInitialized is declared for subscribers to InitializeFromModelData.
 */
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IDataFreeze : IModifiable
    {
        event VoidEventHandler      AfterInitialized;
        bool                        Enabled { get; set; }
        bool                        Available { get; }
        /// <summary>
        /// Features and EnabledFeatures are separate arrays of the same element type.
        /// </summary>
        IDataFreezeFeature[]        Features { get; }
        IDataFreezeFeature[]        EnabledFeatures { get; }
        void                        InitializeFromModelData(IDataFreezeModel model);
        void                        Populate(ETK_XETK_DATA data);
        void                        ExtractDataTo(ETK_XETK_DATA data);
        /// <summary>
        /// A key can hold several values: GetFeatureValueCount sizes the index range used by the
        /// indexed get and set overloads, and IsFeatureMultipleUsage tells which keys take that
        /// form.
        /// </summary>
        int                         GetFeatureValueCount(string key);
        string                      GetFeatureValue(string key);
        string                      GetFeatureValue(string key, int index);
        void                        SetFeatureValue(string key, string value);
        void                        SetFeatureValue(string key, int index, string value);
        bool                        IsFeatureMultipleUsage(string key);

        /// <summary>
        /// Returns the keys as an array, the same string keys the accessors above take.
        /// </summary>
        string[]                    GetFeatureKeys();
    }
}
