/*
 * Edits a start-measurement event number as hex. A set strips "0x" from the text and parses the
 * rest as a hex ulong. On success it stores the number and runs the plausibility check over all
 * project rasters reached through the config raster. GetEditor shows the invalid icon whenever the
 * event's ErrorMessage is non-empty, a text this class never writes.
 */
using System;
using System.Globalization;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using System.Drawing.Design;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerStartMeasurementProperty : DynamicProperty
    {
        private readonly IStartMeasurementEvent m_startEvent;
        private readonly IConfigRaster m_configRaster;

        public TriggerStartMeasurementProperty(string name, string description, string category, Type type, bool readOnly, IStartMeasurementEvent startEvent, IConfigRaster configRaster)
            : base(name, description, category, type, readOnly, startEvent, null)
        {
            m_startEvent = startEvent;
            m_configRaster = configRaster;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_startEvent.EventNumber);
        }

        public override void SetValue(object component, object value)
        {
            ulong eventId;
            // Replace removes every "0x" in the text, not only a leading one; an uppercase "0X" is
            // kept and makes the parse fail. For example, "0x1F" becomes "1F", which parses to 31.
            var valString = (value as string).Replace("0x", "");
            // HexNumber allows surrounding white space but no sign or prefix. A failed parse skips
            // the store and the plausibility check, but base.SetValue still runs.
            if (ulong.TryParse(valString, NumberStyles.HexNumber, null, out eventId))
            {
                m_startEvent.EventNumber = eventId;
                m_configRaster.ProjectRaster.ProjectRasters.PlausibilityCheck();
            }

            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (string.IsNullOrEmpty(m_startEvent.ErrorMessage))
                return null;

            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
