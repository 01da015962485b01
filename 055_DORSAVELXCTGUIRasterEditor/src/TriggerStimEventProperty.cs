/*
 * Edits a stim event's number as hex, in parallel with the start-measurement property. A set
 * removes "0x", parses the text as hex, and on success stores the number and reruns the
 * plausibility check over the project rasters; base.SetValue runs either way. The invalid icon
 * appears whenever the event's ErrorMessage is non-empty.
 */
using System;
using System.Globalization;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using System.Drawing.Design;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerStimEventProperty : DynamicProperty
    {
        private readonly IStimEvent m_stimEvent;
        private readonly IConfigRaster m_configRaster;

        public TriggerStimEventProperty(string name, string description, string category, Type type, bool readOnly, IStimEvent stimEvent, IConfigRaster configRaster)
            : base(name, description, category, type, readOnly, stimEvent, null)
        {
            m_stimEvent = stimEvent;
            m_configRaster = configRaster;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_stimEvent.EventNumber);
        }

        public override void SetValue(object component, object value)
        {
            ulong evenId;
            // For example, "0x2a" becomes "2a" and parses to 42, while "0X2A" keeps the "0X" and
            // fails, leaving the number unchanged.
            var valString = (value as string).Replace("0x", "");
            if (ulong.TryParse(valString, NumberStyles.HexNumber, null, out evenId))
            {
                m_stimEvent.EventNumber = evenId;
                // Runs only after a successful store, so the rasters are rechecked against the new
                // event number.
                m_configRaster.ProjectRaster.ProjectRasters.PlausibilityCheck();
            }

            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (string.IsNullOrEmpty(m_stimEvent.ErrorMessage))
                return null;

            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
