/*
 * Edits a trace trigger's value as hex. Only a parsed value greater than zero is stored, followed
 * by the plausibility check over the project rasters. Zero or unparsable input leaves the value as
 * it was but still goes to base.SetValue. No editor is offered, so no invalid icon appears for
 * this field.
 */
using System;

using DORSAVEL.XCT.BLC.Project;
using System.Windows.Forms.Design;
using System.Drawing.Design;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerTraceValueProperty : DynamicProperty
    {
        private ITraceTrigger m_traceTrigger;
        private ITriggers m_triggers;
        private IConfigRaster m_configRaster;

        public TriggerTraceValueProperty(string name, string description, string category, Type type, bool readOnly, ITraceTrigger traceTrigger, IConfigRaster configRaster)
            : base(name, description, category, type, readOnly, traceTrigger, null)
        {
            m_traceTrigger = traceTrigger;
            m_triggers = traceTrigger.Triggers;
            m_configRaster = configRaster;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_traceTrigger.TriggerValue);
        }

        public override void SetValue(object component, object value)
        {
            ulong currentValue;
            // For example, "0x0" parses but fails the greater-than-zero test, so the trigger value
            // cannot be set to zero through this property.
            if (ServiceProxy.ValidHexValue(value, out currentValue) && (currentValue > 0))
            {
                m_traceTrigger.TriggerValue = currentValue;
                m_configRaster.ProjectRaster.ProjectRasters.PlausibilityCheck();
            }

            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            return null;
        }
    }
}
