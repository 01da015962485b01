using System.Xml;
namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Ecu Access Types
    /// </summary>
    public interface IXcpAccess
    {
        /// <summary>
        /// Possible access types for measure a CODE variable
        /// </summary>
        IXcpAccessType               Code { get; set; }

        /// <summary>
        /// Possible access types for measure a DATA variable
        /// </summary>
        IXcpAccessType               Data { get; set; }

        /// <summary>
        /// Possible access types for measure a VARIABLES variable
        /// </summary>
        IXcpAccessType               Variables { get; set; }

        /// <summary>
        /// Loads the three access types from the element.
        /// </summary>
        void Load(XmlElement pMemoryLayoutElement);
    }
}
