using System.Xml;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// This class provides a basic create and set value autocommit handling.
    /// It may be used as it is or as base class for more user based implementation.
    /// It is used to simulate a typical callback into the IConfigManager for accepting value changes performed by
    /// this callback.
    /// </summary>
    public class ValueChangeAutoAccepter
    {
        private const string cChange = "//Change";
        private const string cXPath = "XPath";
        private const string cNewValue = "NewValue";
        private IEditConfig _configManager;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configManager">Reference to ConfigManager object</param>
        public ValueChangeAutoAccepter(IEditConfig configManager)
        {
            _configManager = configManager;
            // Subscribing in the constructor means suggested changes are accepted through this
            // instance from the moment it exists.
            _configManager.ValueChangesSuggested += ConfigManagerValueChangesSuggested;
        }

        /// <summary>
        /// This function will be called back after a suggestion for value changes was sent
        /// by calling SetValue in the ConfigManager.
        /// Client call ing SetValue via the IConfigManager interface will get problems
        /// if the XPath value is refering to a derived node (e.g. to the ECU with an index
        /// like ECU[@ECUAddress='1234']/ECUIdentification[0]). A derived ECU will not be
        /// visible via the basic IConfigManager interface but will be via the extended IEditConfigManager
        /// interface. 
        ///  In such a case the IEditConfig interface handles the callback as shown
        /// in the function below. By calling ConfigManager.SetValue() it will perform the operation with full
        /// access to the root node.
        /// This ConfigManagerValueChangesSuggested() is a default implementation which may be overwritten or changed
        /// for special client behaviour.
        /// </summary>
        /// <param name="sender">Sender of the event (ignored in this implementation).</param>
        /// <param name="e">The event args as provided by the event.</param>
        public void ConfigManagerValueChangesSuggested(object sender, InfoEventArgs e)
        {
            // This starts true, so a document without any Change element counts as accepted.
            bool allSuccess = true;
            string changes = e.Changes;
            XmlDocument changesDoc = new XmlDocument();
            // Malformed change XML makes LoadXml throw an XmlException out of the handler.
            changesDoc.LoadXml(changes);

            // "//Change" matches Change elements at any depth, not only those directly under the
            // root.
            XmlNodeList changeList = changesDoc.SelectNodes(cChange);
            if (changeList != null)
            {
                foreach (XmlNode changeNode in changeList)
                {
                    // Each Change must contain XPath and NewValue children. A missing one makes
                    // SelectSingleNode return null, and the InnerText access throws.
                    string xPath = changeNode.SelectSingleNode(cXPath).InnerText;
                    string newvalue = changeNode.SelectSingleNode(cNewValue).InnerText;
                    // A failed change does not stop the loop. Later changes are still applied;
                    // only the overall result turns false.
                    if (!_configManager.SetValue(xPath, newvalue))
                    {
                        allSuccess = false;
                    }
                }
            }

            e.ChangesAccepted = allSuccess;
        }
    }
}
