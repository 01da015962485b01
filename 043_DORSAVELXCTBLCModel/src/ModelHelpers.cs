using Interop.Asap1bAccess;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Provides some static model related helper functions.
    /// </summary>
    public static class ModelHelpers
    {            

        /// <summary>
        /// Retrieves the absolute file path described by the given file path reference node.
        /// </summary>
        public static string RetrieveAbsolutFilePath(this XmlNode filePathReferenceNode)
        {
            // Creates a new helper on each call; use the overload to supply another one.
            return RetrieveAbsolutFilePath(filePathReferenceNode, new XCTHelperClass());
        }

        /// <summary>
        /// Retrieves the absolute file path described by the given file path reference node using the given helper.
        /// </summary>
        public static string RetrieveAbsolutFilePath(XmlNode filePathReferenceNode, IXCTHelperClass helper)
        {
            // All four child elements are required; any missing one throws NullReferenceException.
            string dorsavelShared = filePathReferenceNode.SelectSingleNode("DorsavelShared").InnerText;
            string path = filePathReferenceNode.SelectSingleNode("Path").InnerText;
            string fileName = filePathReferenceNode.SelectSingleNode("FileName").InnerText;
            string extension = filePathReferenceNode.SelectSingleNode("Extension").InnerText;

            return helper.Get_FilePath(dorsavelShared, path, fileName, extension);
        }
    }
}
