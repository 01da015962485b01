using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This class defines the xetk synchronized dma stim trigger.
    /// </summary>
    public class SynchronizedDmaStim : ISynchronizedDmaStim
    {
        private bool isAvailable;

        /// <summary>
        /// Parsed with ulong.Parse as decimal, so the XML must give the address in decimal form,
        /// not hex.
        /// </summary>
        private ulong mailboxAddressDefault;

        /// <summary>
        /// The property defines if the synchronized dma stim is in general available or not.
        /// </summary>
        public bool IsAvailable
        {
            get { return this.isAvailable; }
        }

        /// <summary>
        /// The property defines the default mailbox address 
        /// of the synchronized dma stim.
        /// </summary>
        public ulong MailboxAddressDefault
        {
            get { return this.mailboxAddressDefault; }
        }

        /// <summary>
        /// The method deserializes and loads the data 
        /// into a synchronized dma stim object.
        /// </summary>
        /// <param name="element">
        ///     xml root element that define a synchronized dma stim object.
        /// </param>
        public void LoadXml(XmlElement element)
        {
            foreach (XmlNode vpNode in element.ChildNodes)
            {
                string nodeName = vpNode.Name;

                // parameters
                if (nodeName == "IsAvailable")
                {
                    this.isAvailable = bool.Parse(vpNode.InnerText);
                }
            
                else
                {
                    if (nodeName == "MailboxAddressDefault")
                        this.mailboxAddressDefault = ulong.Parse(vpNode.InnerText);
                }
            }
        }
    }
}
