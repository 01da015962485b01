/*
 * Exposes a DISTAB's output address as a hex string. Any parsable hex input is stored and sets
 * IsOutputTableLocationValid to true, and no table check runs in this setter. The output-size
 * properties, which validate address and length together, are the ones in this code that can clear
 * the flag and bring up the invalid icon.
 */
using System;

using DORSAVEL.XCT.BLC.Project;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class Distab17OutputAddressProperty : DynamicProperty
    {
        private readonly IDISTAB m_data;

        public Distab17OutputAddressProperty(string name, string description, string category, Type type, bool readOnly, IDISTAB data, IConfiguration config)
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
            ulong outputAddress;

            // Non-hex input returns before the flag or the address changes and before the base
            // setter runs.
            if (!ServiceProxy.ValidHexValue(value, out outputAddress))
                return;

            // Setting the flag first means a new address always clears a previous invalid state,
            // even one caused by the length.
            m_data.IsOutputTableLocationValid = true;
            m_data.OutputAddress = outputAddress;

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
