/*
 * Shows a DISTAB's output address as padded hex and takes edits back as ulong. An accepted edit is
 * validated against the current output length, which sets or clears the output-table validity flag
 * and logs a warning when invalid. The address is then stored and the base change event raised.
 * GetEditor shows a warning icon while the flag is false.
 */
using System;

using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A dynamic property that allows for editing and validating the TDM and DISTAB output address.
    /// </summary>
    internal class OutputAddressProperty : DynamicProperty
    {
        public OutputAddressProperty(string name, string description, string category, Type type, bool readOnly,
            IDISTAB data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_data.OutputAddress);
        }

        public override void SetValue(object component, object value)
        {
            // Unparsable input is ignored, and no change event is raised.
            if (!ServiceProxy.ValidHexValue(value, out ulong val))
            {
                return;
            }
            if (m_configuration.ConfigData.ValidateDisplayOutputTableDefinition(val, m_data.OutputLength))
            {
                m_data.IsOutputTableLocationValid = true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidOutputAddress", LoggingLevel.Warning, val.ToString("X"));
                m_data.IsOutputTableLocationValid = false;
            }
            // Stored even when invalid, so the grid keeps what was typed and the icon marks it.
            m_data.OutputAddress = val;
            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            return m_data.IsOutputTableLocationValid ? null : new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }

        private readonly IDISTAB m_data;
    }
}
