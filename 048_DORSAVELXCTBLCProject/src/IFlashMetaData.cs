
/*
 * Declares one flash metadata entry: key and value strings, a linked IConfigFeature, an error
 * message, a bool validity refresh, and a copy method.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IFlashMetaData
    {
        string Key { get; set; }
        string Value { get; set; }
        IConfigFeature ConfigFeature { get; set; }
        string ErrorMessage { get; }
        /// <summary>
        /// Returns a bool and has a matching ErrorMessage for the failure text.
        /// </summary>
        bool UpdateValidity();
        IFlashMetaData GetCopy();
    }
}
