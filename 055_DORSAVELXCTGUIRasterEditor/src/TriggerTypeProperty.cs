/*
 * Offers a raster's trigger type as a choice between localized names, which are passed in as the
 * list values. GetValue maps the enum to its resource text, and SetValue maps text back by
 * comparing it only against the Direct text. SAF nodes can force a timer or trace trigger to read
 * as Direct even when the stored type differs.
 */
using Solrolin.Framework.Core;
using System;
using System.Collections;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerTypeProperty : DynamicPropertyList
    {
        private readonly IConfigRaster m_configRaster;

        public TriggerTypeProperty(string pName, string pDesc, string pCat, IConfigRaster tag, bool @readonly, ICollection values)
            : base(pName, pDesc, pCat, tag, @readonly, values)
        {
            m_configRaster = tag;
        }

        public override object GetValue(object component)
        {
            // When the DisallowIndirect node for the trigger's kind exists, the displayed text is
            // Direct regardless of TriggerType, which is left unchanged here.
            if ((m_configRaster.Trigger is ITimerTrigger && SAF.HasNode("XCT.BLC.TimerTrigger.DisallowIndirect"))
                || (m_configRaster.Trigger is ITraceTrigger && SAF.HasNode("XCT.BLC.TraceTrigger.DisallowIndirect")))
            {
                return ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerTypePrefix + ETriggerType.Direct);
            }
            return ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerTypePrefix + m_configRaster.TriggerType);
        }

        public override void SetValue(object component, object value)
        {
            // Any text other than the Direct resource text, including unknown strings, sets
            // Indirect.
            if (value.ToString().Equals(ServiceProxy.ResourceService.LoadString(Constants.s_textTriggerTypePrefix + ETriggerType.Direct)))
            {
                m_configRaster.TriggerType = ETriggerType.Direct;
            }
            else
            {
                m_configRaster.TriggerType = ETriggerType.Indirect;
            }

             base.SetValue(component, value);
        }
    }
}
