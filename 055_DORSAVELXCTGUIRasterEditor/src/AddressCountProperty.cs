/*
 * Presents a DISTAB's length in a property grid as a padded hex string and parses edits back. Each
 * accepted edit is checked with the configuration against the table's current address. The result
 * sets the validity flag on the data, and while that flag is false GetEditor gives the grid a
 * warning icon.
 */
using System;

using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A dynamic property that allows for editing and validating the DISTAB address count.
    /// </summary>
    internal class AddressCountProperty : DynamicProperty
    {
        public AddressCountProperty(string name, string description, string category, Type type, bool readOnly,
            IDISTAB data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_data.Length);
        }

        public override void SetValue(object component, object value)
        {
            // Empty or non-hex input, or a value above uint range, is dropped without touching the
            // data or raising the change event.
            if (!ServiceProxy.ValidHexValue(value, out uint val))
            {
                return;
            }
            if (m_configuration.ConfigData.ValidateDisplayTableDefinition(m_data.Address, val))
            {
                m_data.IsTableLocationValid = true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidTableLength", LoggingLevel.Warning, val.ToString("X"));
                m_data.IsTableLocationValid = false;
            }
            // An out-of-range length is still stored; only the flag and the log entry mark it as
            // invalid.
            m_data.Length = val;
            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            return m_data.IsTableLocationValid ? null : new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }

        private readonly IDISTAB m_data;
    }
}
