/*
 * Exposes a bypass's output address as a hex-string grid property. A set parses hex input and
 * checks the new address, together with the current output length, against the configuration's
 * display-table rules. It records the outcome in IsOutputTableLocationValid and stores the address
 * even when the check fails. GetEditor reads the same flag, so a failed set shows the invalid-flag
 * icon until a later valid set clears it.
 */
using System;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class BypassOutputAddressProperty : DynamicProperty
    {
        /// <summary>
        /// The same object passed to the base as the property's data, kept typed so bypass members
        /// can be read without casts.
        /// </summary>
        private readonly IBypass m_data;

        public BypassOutputAddressProperty(string name, string description, string category, Type type, bool readOnly, IBypass data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            this.m_data = data;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_data.OutputAddress);
        }

        public override void SetValue(object component, object value)
        {
            ulong outputAddress;
            // Input that does not parse as hex is dropped silently: no log entry, no flag change,
            // and the base setter is not called.
            if (!ServiceProxy.ValidHexValue(value, out outputAddress))
                return;

            // The check uses the stored OutputLength, so changing the address re-validates the
            // existing table extent at its new start.
            if (m_configuration.ConfigData.ValidateDisplayTableDefinition(outputAddress, m_data.OutputLength))
            {
                m_data.IsOutputTableLocationValid = true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidOutputAddress", LoggingLevel.Error, outputAddress.ToString("X"));
                m_data.IsOutputTableLocationValid = false;
            }

            // Stored after the check whatever its outcome; the flag marks a bad location instead
            // of the value being rejected.
            m_data.OutputAddress = outputAddress;

            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            // A null editor leaves the default editing; otherwise the icon editor marks the row.
            if (m_data.IsOutputTableLocationValid)
            {
                return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
