/*
 * Records whether the coldstart handshake is available, defaulting to true; Load overrides it with
 * each IsAvailable child it finds, so the last one wins.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    using System.Xml;

    public class ColdstartHandshake : IColdstartHandshake
    {
        private bool isAvailable = true;

        public bool IsAvailable
        {
            get { return isAvailable; }
            set { isAvailable = value; }
        }

        public void Load(XmlElement element)
        {
                foreach (XmlNode node in element.ChildNodes)
                {
                    if (node.Name == "IsAvailable")
                    {
                        isAvailable = bool.Parse(node.InnerText);
                    }
                }
        }
    }
}
