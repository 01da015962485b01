/*
 * Maps between the two trace-trigger methods and their localized display texts, which are loaded
 * from the resource service when an instance is constructed.
 */
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    internal class TriggerByValueConstants
    {
        public TraceTriggerMethod SelectionIndex(string displayText)
        {
            // displayText must not be null. Text is compared to the by-value label ignoring case,
            // and any text other than that label maps to byAddress.
            if (displayText.Equals(byValueString, System.StringComparison.CurrentCultureIgnoreCase))
            {
                return TraceTriggerMethod.byValue;
            }
            else
            {
                return TraceTriggerMethod.byAddress;
            }
        }

        public string SelectionText(TraceTriggerMethod index)
        {
            switch (index)
            {
                case TraceTriggerMethod.byAddress:
                    return byAddressString;
                case TraceTriggerMethod.byValue:
                    return byValueString;
            }
            // Values outside the two cases fall back to the by-address text.
            return byAddressString;
        }

        private string byValueString = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Trigger.TraceTriggerByValue");

        private string byAddressString = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Trigger.TraceTriggerByAddress");
    }
}
