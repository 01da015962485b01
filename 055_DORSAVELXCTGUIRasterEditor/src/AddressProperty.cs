/*
 * Edits the start address of either a DISTAB table or a TDM header, whichever object the property
 * was built with. Values are shown and entered as hex. An edit is parsed as ulong, validated
 * through the configuration, recorded in the matching validity flag (with a warning logged when
 * invalid), stored, and then announced through the base change event. GetEditor reads the same
 * flag, so an invalid address is drawn with a warning icon.
 */
using System;

using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A dynamic property that allows for editing and validating the TDM and DISTAB address.
    /// </summary>
    internal class AddressProperty : DynamicProperty
    {
        public AddressProperty(string name, string description, string category, Type type, bool readOnly,
            IAcquisitionControlData data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            // Any data that is not an IDISTAB is cast to ITDM, so the property must be created
            // with one of those two.
            if (m_data is IDISTAB)
            {
                return ServiceProxy.GetHexString(((IDISTAB)m_data).Address);
            }
            else
            {
                return ServiceProxy.GetHexString(((ITDM)m_data).HeaderAddress);
            }
        }

        public override void SetValue(object component, object value)
        {
            // Unparsable or empty input is ignored, and no change event is raised.
            if (!ServiceProxy.ValidHexValue(value, out ulong val))
            {
                return;
            }
            if (m_data is IDISTAB)
            {
                IDISTAB distab = m_data as IDISTAB;
                // The DISTAB address is checked together with its current length, so the whole
                // table range is validated, not just its start.
                if (m_configuration.ConfigData.ValidateDisplayTableDefinition(
                    val, (m_data as IDISTAB).Length))
                {
                    distab.IsTableLocationValid = true;
                }
                else
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidTableAddress", LoggingLevel.Warning, val.ToString("X"));
                    distab.IsTableLocationValid = false;
                }
                distab.Address = val;
            }
            else
            {
                ITDM tdm = m_data as ITDM;
                // A TDM header is validated by its address alone.
                if (m_configuration.ConfigData.ValidateTdmDefinition(val))
                {
                    tdm.IsHeaderLocationValid = true;
                }
                else
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.RasterEditor.DISTAB.InvalidTableAddress", LoggingLevel.Warning, val.ToString("X"));
                    tdm.IsHeaderLocationValid = false;
                }
                tdm.HeaderAddress = val;
            }
            // Raised only after the value is stored, so listeners see the new address.
            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (m_data is IDISTAB)
            {
                return (m_data as IDISTAB).IsTableLocationValid ? null : new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
            }
            else
            {
                return (m_data as ITDM).IsHeaderLocationValid ? null : new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
            }
        }

        private readonly IAcquisitionControlData m_data;
    }
}
