/*
 * Exposes a bypass's output length as a hex-string property. A set parses hex into a uint and
 * validates it with the current output address through the display-table check. It updates
 * IsOutputTableLocationValid, logs an error with the size on failure, and then stores the length
 * anyway. The flag is the same one the bypass address property writes, so whichever of the two was
 * set last decides whether the invalid icon shows.
 */
using System;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class BypassOutputSizeProperty : DynamicProperty
    {
        private readonly IBypass m_data;

        public BypassOutputSizeProperty(string name, string description, string category, Type type, bool readOnly, IBypass data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            this.m_data = data;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_data.OutputLength);
        }

        public override void SetValue(object component, object value)
        {
            uint outputSize;
            // Unparsable input returns early and leaves the length, the flag and the base value
            // unchanged.
            if (!ServiceProxy.ValidHexValue(value, out outputSize))
                return;

            if (m_configuration.ConfigData.ValidateDisplayTableDefinition(m_data.OutputAddress, outputSize))
            {
                m_data.IsOutputTableLocationValid = true;
            }
            else
            {
                // The logged size is formatted as uppercase hex without a prefix, e.g. 4096
                // becomes "1000".
                ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidOutputLength", LoggingLevel.Error, outputSize.ToString("X"));
                m_data.IsOutputTableLocationValid = false;
            }

            // Written even when the check failed, so the entered length stays visible while the
            // flag carries the error.
            m_data.OutputLength = outputSize;

            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (m_data.IsOutputTableLocationValid)
            {
                return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
