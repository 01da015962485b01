/*
 * Edits a DISTAB's output length as hex. A set validates the new length with the current output
 * address using the Distab17 output-table check, records the result in IsOutputTableLocationValid,
 * and logs an error on failure. It stores the length and then runs the configuration-wide
 * follow-ups: CheckDistabLocations, the DISTAB configuration's plausibility check, and marking it
 * modified. GetEditor shows the invalid icon from the same flag.
 */
using System;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using System.Drawing.Design;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class Distab17OutputSizeProperty : DynamicProperty
    {
        private readonly IDISTAB m_data;

        public Distab17OutputSizeProperty(string name, string description, string category, Type type, bool readOnly, IDISTAB data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_data.OutputLength);
        }

        public override void SetValue(object component, object value)
        {
            uint outputSize;

            // Parsed into a uint; unparsable text returns early, so no follow-up checks run and
            // the configuration is not marked modified.
            if (!ServiceProxy.ValidHexValue(value, out outputSize))
                return;

            // Uses the Distab17-specific output validator, whereas OutputSizeProperty calls the
            // general display output check on the same fields.
            if (m_configuration.ConfigData.ValidateDistab17DisplayOutputTableDefinition(m_data.OutputAddress, outputSize))
            {
                m_data.IsOutputTableLocationValid = true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidOutputLength", LoggingLevel.Error, outputSize.ToString("X"));
                m_data.IsOutputTableLocationValid = false;
            }

            m_data.OutputLength = outputSize;

            base.SetValue(component, value);
            // The length is stored and the base setter run before these checks, so they operate on
            // the updated table.
            m_configuration.ConfigData.CheckDistabLocations();

            m_configuration.ConfigData.ProjectData.DistabConfiguration.CheckPlausibility();
            m_configuration.ConfigData.ProjectData.DistabConfiguration.ModificationController.Modified = true;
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
