/*
 * Edits a trace trigger's optional EcuId, which the grid types as a string. Empty input clears the
 * id to null, text starting with "0x" in either case is parsed as hex, and other text is parsed as
 * decimal. Each accepted value is followed by the triggers' and the configuration data's
 * plausibility checks. GetEditor shows the invalid icon while the triggers' EcuIdError is
 * non-empty; that text is read here, never set.
 */
using System;

using DORSAVEL.XCT.BLC.Project;
using System.Drawing.Design;
using System.Windows.Forms.Design;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerTraceEcuIdProperty : DynamicProperty
    {
        private readonly ITraceTrigger m_traceTrigger;
        private readonly IConfigRaster m_configRaster;

        public TriggerTraceEcuIdProperty(string name, string description, string category, bool readOnly, ITraceTrigger traceTrigger, IConfigRaster configRaster)
            : base(name, description, category, typeof(string), readOnly, traceTrigger, null)
        {
            m_traceTrigger = traceTrigger;
            m_configRaster = configRaster;
        }
        public override object GetValue(object component)
        {
            return m_traceTrigger.EcuId;
        }

        public override void SetValue(object component, object value)
        {
            // value.ToString() is called without a null test, so the value passed in must be
            // non-null.
            var valueString = value.ToString();

            // An empty string is the way to unset the id: EcuId becomes null and both plausibility
            // checks rerun.
            if (string.IsNullOrEmpty(valueString))
            {
                m_traceTrigger.EcuId = null;
                m_traceTrigger.Triggers.PlausibilityCheck();
                m_configRaster.ConfigRasters.ConfigData.PlausibilityCheck();
            }
            else if (valueString.ToLower().StartsWith("0x"))
            {
                ulong currentValue;
                // Text with a "0x" or "0X" prefix is passed whole to ValidHexValue; if parsing
                // fails, nothing is stored or checked.
                if (ServiceProxy.ValidHexValue(value, out currentValue))
                {
                    m_traceTrigger.EcuId = currentValue;
                    m_traceTrigger.Triggers.PlausibilityCheck();
                    m_configRaster.ConfigRasters.ConfigData.PlausibilityCheck();
                }
            }
            else
            {
                ulong currentValue;
                // The decimal branch: "31" stores 31, while text like "1F" fails both branches and
                // leaves EcuId unchanged.
                if (ulong.TryParse(valueString, out currentValue))
                {
                    m_traceTrigger.EcuId = currentValue;
                    m_traceTrigger.Triggers.PlausibilityCheck();
                    m_configRaster.ConfigRasters.ConfigData.PlausibilityCheck();
                }
            }

            // Reached for every input, including unparsable text.
            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (string.IsNullOrEmpty(m_traceTrigger.Triggers.EcuIdError))
            {
                return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
