/*
 * Holds the editor's shared keys and sentinel objects: resource keys for display texts and icons,
 * the default trace address, the colour for invalid rasters, and four DummyTrigger instances.
 * RasterGridObject.SetTriggerSource compares the sentinels by reference to tell a "create new
 * trigger" choice from a real trigger, so each must stay a distinct instance. All fields are
 * static and read-only; creating an instance adds no state.
 */
using System.Drawing;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    internal sealed class Constants
    {
        public Constants()
        {
        }

        /// <summary>
        /// These are resource keys, not display text; the visible strings are loaded from the
        /// resource service at run time.
        /// </summary>
        internal static readonly string s_textDirectTriggered = "Text.RasterEditor.TriggerProperty.DirectTriggered";
        internal static readonly string s_textIndirectTriggered = "Text.RasterEditor.TriggerProperty.IndirectTriggered";
        internal static readonly string s_textFlag = "Text.RasterEditor.TriggerProperty.Flag";
        internal static readonly string s_textTime = "Text.RasterEditor.TriggerProperty.Time";
        internal static readonly string s_textTimerIndirect = "Text.RasterEditor.TriggerProperty.TimerIndirect";
        internal static readonly string s_textTimerId = "Text.RasterEditor.TriggerProperty.TimerId";
        internal static readonly string s_textTraceDirect = "Text.RasterEditor.TriggerProperty.TraceDirect";
        internal static readonly string s_textTraceIndirect = "Text.RasterEditor.TriggerProperty.TraceIndirect";
        internal static readonly string s_textTraceByValue = "Text.RasterEditor.TriggerProperty.TraceByValue";
        internal static readonly string s_textStimEventInfo = "Text.RasterEditor.TriggerProperty.StimEvent";
        internal static readonly string s_textStartMeasurementEventInfo = "Text.RasterEditor.TriggerProperty.StartMeasurementEvent";

        /// <summary>
        /// Keys for entries listed as trigger sources; the "New" keys label the choices backed by
        /// the sentinel triggers further down.
        /// </summary>
        internal static readonly string s_textHW = "Text.RasterEditor.TriggerSource.HW";
        internal static readonly string s_textTimer = "Text.RasterEditor.TriggerSource.Timer";
        internal static readonly string s_textTrace = "Text.RasterEditor.TriggerSource.Trace";
        internal static readonly string s_textNewTimer = "Text.RasterEditor.TriggerSource.NewTimer";
        internal static readonly string s_textNewTrace = "Text.RasterEditor.TriggerSource.NewTrace";
        internal static readonly string s_textNewStim = "Text.RasterEditor.TriggerSource.NewStim";
        internal static readonly string s_textNewStartMeasurement = "Text.RasterEditor.TriggerSource.NewStartMeasurement";
        internal static readonly string s_textTrigger = "Text.RasterEditor.TriggerSource.Trigger";
        internal static readonly string s_textStim = "Text.RasterEditor.TriggerSource.StimEvent";
        internal static readonly string s_textStartMeasurement = "Text.RasterEditor.TriggerSource.StartMeasurement";
        internal static readonly string s_textMicroSecond = "Text.RasterEditor.TriggerProperty.MicroSeconds";

        /// <summary>
        /// Keys ending in a dot, here and for trigger and raster types, are prefixes that need a
        /// suffix appended to form a full key.
        /// </summary>
        internal static readonly string s_textDISTAB = "Text.RasterEditor.AcquisitionControl.DISTAB";
        internal static readonly string s_textDISTAB17 = "Text.RasterEditor.AcquisitionControl.DISTAB17";
        internal static readonly string s_textTDM = "Text.RasterEditor.AcquisitionControl.TDM";
        internal static readonly string s_textNone = "Text.RasterEditor.AcquisitionControl.none";
        internal static readonly string s_textAcquisitionControlPrefix = "Text.RasterEditor.AcquisitionControl.";

        /// <summary>
        /// Keys for the DISTAB fields shown in the property grid.
        /// </summary>
        internal static readonly string s_textAddress = "Text.RasterEditor.DISTAB.Address";
        internal static readonly string s_textAddressCount = "Text.RasterEditor.DISTAB.AddressCount";
        internal static readonly string s_textOutputAddress = "Text.RasterEditor.DISTAB.OutputAddress";
        internal static readonly string s_textOutputSize = "Text.RasterEditor.DISTAB.OutputSize";

        internal static readonly string s_textTriggerTime = "Text.RasterEditor.Trigger.Time";

        internal static readonly string s_textTriggerTimerId = "Text.RasterEditor.Trigger.TimerId";
        internal static readonly string s_textTriggerTraceAddress = "Text.RasterEditor.Trigger.TraceAddress";

        internal static readonly string s_textStimEventNumber = "Text.RasterEditor.Trigger.EventNumber";

        /// <summary>
        /// Same key as s_textStimEventNumber, so both event kinds show the same label.
        /// </summary>
        internal static readonly string s_textStartMeasurementEventNumber = "Text.RasterEditor.Trigger.EventNumber";

        internal static readonly string s_textTriggerTraceValue = "Text.RasterEditor.Trigger.TraceValue";

        internal static readonly string s_textTriggerType = "Text.RasterEditor.Trigger.Type";
        internal static readonly string s_textTriggerTypePrefix = "Text.RasterEditor.Trigger.Type.";

        internal static readonly string s_textTriggerFlag = "Text.RasterEditor.Trigger.Flag";

        /// <summary>
        /// Keys for the bypass address and size fields.
        /// </summary>
        internal static readonly string s_textBypassAddress = "Text.RasterEditor.Bypass.Address";
        internal static readonly string s_textBypassSize = "Text.RasterEditor.Bypass.Size";

        internal static readonly string s_textRasterTypePrefix = "Text.RasterEditor.RasterType.";
        internal static readonly string s_textRasterDisabled = "Text.RasterEditor.Raster.Disable";
        internal static readonly string s_textRasterEnabled = "Text.RasterEditor.Raster.Enable";

        /// <summary>
        /// Keys for the texts showing the remaining DISTAB variable count and output size.
        /// </summary>
        internal static readonly string s_textRemainingDistabAddressCount = "Text.RasterEditor.DISTAB.RemainingVariableCount";
        internal static readonly string s_textRemainingOutputSizeCount = "Text.RasterEditor.DISTAB.RemainingOutputSize";

        /// <summary>
        /// Icon keys for the enabled and disabled raster states.
        /// </summary>
        internal static readonly string s_iconRasterDisabled = "Icon.RasterEditor.Raster.Disable";

        internal static readonly string s_iconRasterEnabled = "Icon.RasterEditor.Raster.Enable";

        /// <summary>
        /// The Yes and No keys live under a different key root than the rest of this class.
        /// </summary>
        internal static readonly string s_textYes = "XETK.ConfigFeature.Value.Yes";

        internal static readonly string s_textNo = "XETK.ConfigFeature.Value.No";

        /// <summary>
        /// Keys for the allowed access widths listed among the ECU properties.
        /// </summary>
        internal static readonly string s_text8BitsAllowed = "Text.RasterEditor.EcuProperty.8Bytes";

        internal static readonly string s_text16BitsAllowed = "Text.RasterEditor.EcuProperty.16Bytes";

        internal static readonly string s_text32BitsAllowed = "Text.RasterEditor.EcuProperty.32Bytes";

        internal static readonly string s_text64BitsAllowed = "Text.RasterEditor.EcuProperty.64Bytes";

        /// <summary>
        /// Start address passed when a new trace trigger is created from the s_newTraceTrigger
        /// choice.
        /// </summary>
        internal static readonly ulong s_defaultTraceTriggerAddress = 0;

        /// <summary>
        /// Colour kept for marking invalid rasters.
        /// </summary>
        internal static readonly Color s_invalidRasterColor = Color.LightPink;

        /// <summary>
        /// Sentinel for "new timer trigger"; selecting it makes SetTriggerSource create a timer
        /// trigger using the raster's minimum time instead of assigning this object.
        /// </summary>
        internal static readonly ITrigger s_newTimerTrigger = new DummyTrigger();

        /// <summary>
        /// Sentinel for "new trace trigger"; the created trigger starts at
        /// s_defaultTraceTriggerAddress.
        /// </summary>
        internal static readonly ITrigger s_newTraceTrigger = new DummyTrigger();

        /// <summary>
        /// Sentinel for a new stim event.
        /// </summary>
        internal static readonly ITrigger s_newStimEvent = new DummyTrigger();

        /// <summary>
        /// Sentinel for a new start-measurement event.
        /// </summary>
        internal static readonly ITrigger s_newStartMeasurementEvent = new DummyTrigger();

        /// <summary>
        /// Built with the other static fields, so its constructor loads both trace-trigger display
        /// strings from ServiceProxy.ResourceService at that point.
        /// </summary>
        internal static readonly TriggerByValueConstants triggerByValueConstants = new TriggerByValueConstants();
    }
}
