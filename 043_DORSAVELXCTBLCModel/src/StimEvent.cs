using System.Xml;
using System.Xml.Serialization;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This class defines the xetk stim event.
    /// </summary>
    public class StimEvent : IStimEvent
    {
        private bool isAvailable;

        private uint maxLines;

        /// <summary>
        /// The property defines if the pc based stim event handling is in general available or not.
        /// </summary>
        public bool IsAvailable
        {
            get { return this.isAvailable; }
        }

        /// <summary>
        /// The property defines how many lines of the event are 
        /// supported for the pc based stim event handling.
        /// </summary>
        public uint MaxLines
        {
            get { return this.maxLines; }
        }

        /// <summary>
        /// Both values stay at false and 0 when their elements are missing; unknown children are
        /// skipped.
        /// </summary>
        public void Load(XmlElement element)
        {
            foreach (XmlNode vpNode in element.ChildNodes)
            {
                string nodeName = vpNode.Name;
                // parameters
                if (nodeName ==  "IsAvailable")
                {
                    // bool.Parse throws on anything other than true or false in any letter case.
                    this.isAvailable = bool.Parse(vpNode.InnerText);
                }
                else
                {
                    if (nodeName == "MaxLines")
                        this.maxLines = uint.Parse(vpNode.InnerText);
                }
            }
        }
    }
}
