/*
 * Lets the user edit a DISTAB's Length as a decimal count. A set parses an unsigned value,
 * validates it against the current Address with the Distab17 table check, and flags and logs a
 * failure. It then stores the count as a uint and runs configuration-wide follow-ups:
 * CheckDistabLocations, the DISTAB configuration's plausibility check, and marking that
 * configuration modified.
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
    class Distab17AddressCountProperty : DynamicProperty
    {
        private readonly IDISTAB m_data;

        public Distab17AddressCountProperty(string name, string description, string category, Type type, bool readOnly, IDISTAB data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            // Shown in decimal via ToString, unlike the hex address fields, while the log entry on
            // failure prints the count in hex.
            return m_data.Length.ToString();
        }

        public override void SetValue(object component, object value)
        {
            ulong outputCount;

            // Parsed as a plain unsigned value rather than hex; input that fails returns before
            // any check and before the modified mark.
            if (!ServiceProxy.ValidUlongValue(value, out outputCount))
                return;

            if (m_configuration.ConfigData.ValidateDistab17DisplayTableDefinition(m_data.Address, outputCount))
            {
                m_data.IsTableLocationValid = true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidTableLength", LoggingLevel.Error, outputCount.ToString("X"));
                m_data.IsTableLocationValid = false;
            }
            // Stored even when the check failed; IsTableLocationValid records the result for
            // GetEditor.
            m_data.Length = (uint)outputCount;

            base.SetValue(component, value);
            // These run after the new length is stored and the base setter has finished, so the
            // location and plausibility checks see the updated table. The configuration is marked
            // modified only for input that parsed.
            m_configuration.ConfigData.CheckDistabLocations();

            m_configuration.ConfigData.ProjectData.DistabConfiguration.CheckPlausibility();
            m_configuration.ConfigData.ProjectData.DistabConfiguration.ModificationController.Modified = true;
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (m_data.IsTableLocationValid)
            {
                return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
