/*
 * Edits a raster's trigger flag address as hex. The constructor takes the configuration from the
 * raster's own configuration chain rather than from the base. A set validates the address as an
 * output-table definition of length zero, records the result in TriggerFlagValid, and logs a
 * failure. It then stores the flag anyway, and GetEditor shows the invalid icon from that flag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerFlagProperty : DynamicProperty
    {
        private readonly IConfigRaster m_configRaster;

        public TriggerFlagProperty(string name, string description, string category, Type type, bool readOnly, IConfigRaster configRaster)
            : base(name, description, category, type, readOnly, configRaster, null)
        {
            m_configRaster = configRaster;
            // The base receives null for the configuration, so the field is filled from the
            // raster's configuration data for SetValue to use.
            this.m_configuration = m_configRaster.ConfigRasters.ConfigData.Configuration;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_configRaster.TriggerFlag);
        }

        public override void SetValue(object component, object value)
        {
            ulong triggerFlag;
            if (!ServiceProxy.ValidHexValue(value, out triggerFlag))
                return;

            // Passing a length of 0 validates the flag address as a table of zero size.
            if (m_configuration.ConfigData.ValidateDisplayOutputTableDefinition(triggerFlag, 0))
            {
                m_configRaster.TriggerFlagValid = true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.Trigger.InvalidFlag", LoggingLevel.Error, triggerFlag.ToString("X"));
                m_configRaster.TriggerFlagValid = false;
            }
            // Stored even when invalid; TriggerFlagValid records the failure for GetEditor.
            m_configRaster.TriggerFlag = triggerFlag;
            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (m_configRaster.TriggerFlagValid)
            {
                return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
