/*
 * Reads whether project identification is supported from a Supported child. The flag stays false
 * when that child is absent, and the last one wins if the child repeats.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class ProjectIdentification : IProjectIdentification
    {
        private bool supported;

        public bool Supported
        {
            get { return supported; }
        }

        public void Load(XmlNode element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.Name == "Supported")
                    supported = bool.Parse(node.InnerText);
            }
        }
    }
}
