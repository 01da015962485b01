/*
 * Edits the start address of either a DISTAB table or a TDM header through one hex-string
 * property. Each method branches on whether the data is an IDISTAB and treats anything else as an
 * ITDM, so the data must be one of the two. A set marks the matching location flag valid before
 * storing the address. GetEditor shows the invalid-flag icon only while that flag is false; this
 * class itself only ever sets it to true.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class Distab17AddressProperty : DynamicProperty
    {
        /// <summary>
        /// Typed as the common interface so one property class can serve both table kinds.
        /// </summary>
        private readonly IAcquisitionControlData m_data;
        public Distab17AddressProperty(string name, string description, string category, Type type, bool readOnly, IAcquisitionControlData data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            if (m_data is IDISTAB)
                return ServiceProxy.GetHexString((m_data as IDISTAB).Address);
            else
                return ServiceProxy.GetHexString((m_data as ITDM).HeaderAddress);
        }

        public override void SetValue(object component, object value)
        {
            ulong address;

            // Non-hex input returns early, leaving the address and the flag untouched.
            if (!ServiceProxy.ValidHexValue(value, out address))
                return;

            if (m_data is IDISTAB)
            {
                var distabData = m_data as IDISTAB;
                // Any parsable address is accepted and marks the table location valid, clearing an
                // earlier invalid state for this table.
                distabData.IsTableLocationValid = true;
                distabData.Address = address;
            }
            else
            {
                var tdmData = m_data as ITDM;
                // The same applies to a TDM: the header flag is reset to valid before the new
                // header address is written.
                tdmData.IsHeaderLocationValid = true;
                tdmData.HeaderAddress = address;
            }

            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            // The flag checked here matches the type branch taken by SetValue, so each table kind
            // shows its own state.
            if (m_data is IDISTAB)
            {
                if ((m_data as IDISTAB).IsTableLocationValid)
                    return null;
            }
            else
            {
                if ((m_data as ITDM).IsHeaderLocationValid)
                    return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
