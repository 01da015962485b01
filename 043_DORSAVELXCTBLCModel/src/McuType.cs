
/*
 * Holds the ID and name of an MCU type, set directly or read from an XML element.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Reads values from the MCUType File
    /// </summary>
    public class McuType : IMcuType
    {
        #region Fields

        private string id;
        private string name;

        #endregion

        #region Public Properties

        /// <inheritdoc/>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <inheritdoc/>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        #endregion

        #region IMcuType Members

        /// <inheritdoc/>
        public void Load(XmlElement element)
        {
            // Reads only McuId and McuName children, ignoring all others. A missing child keeps
            // its earlier value, and if one appears more than once, the last one is used.
            foreach (XmlNode childnode in element.ChildNodes)
            {
                var technicalName = childnode.Name;
                switch (technicalName)
                {
                    case "McuId":
                        id = childnode.InnerText;
                        break;
                    case "McuName":
                        name = childnode.InnerText;
                        break;
                }
            }
        }

        #endregion
    }
}
