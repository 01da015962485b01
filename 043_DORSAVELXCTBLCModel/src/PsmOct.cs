/*
 * Reads a single availability flag from an IsAvailable child. Without that child the flag stays
 * false, and text other than true or false throws.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class PsmOct : IPsmOct
    {
        private bool isAvailable;

        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }
        }

        public void Load(XmlElement root)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "IsAvailable")
                    isAvailable = bool.Parse(node.InnerText);
            }
        }
    }
}
