/*
 * Defines bit flags that select parts of a data model and can be combined by addition or OR. It
 * also defines a few fixed settings.
 */
namespace Dorsavel.ETKA2LHandler
{
	/// <summary>
	/// Provides project-wide constants.
	/// </summary>
	public class Constants
	{
        public const uint DATA_MODEL_UNIQUE_ID = 1;
        public const uint DATA_MODEL_MEMORY_SEGMENTS = 2;
        public const uint DATA_MODEL_BYPASS = 4;
        public const uint DATA_MODEL_CALIBRATION_HANDLES = 8;
        public const uint DATA_MODEL_DYNAMIC_PARAMETERS = 16;
        public const uint DATA_MODEL_IF_DATA = 32;
        public const uint DATA_MODEL_MEASUREMENTS = 64;
        /// <summary>
        /// Covers bits 1 to 64 for a total of 127. XCT_ALL adds 128 for 255, and XCP combines
        /// memory segments, XCT project data and XCP events for 386.
        /// </summary>
        public const uint DATA_MODEL_ALL = 1 + 2 + 4 + 8 + 16 + 32 + 64;
        public const uint DATA_MODEL_XCT_PROJECT_DATA = 128;
        public const uint DATA_MODEL_XCT_ALL = DATA_MODEL_ALL + DATA_MODEL_XCT_PROJECT_DATA;
        // KERNCHECK-868 [ETK] Support XCP Events Editing
        public const uint DATA_MODEL_XCP_EVENTS = 256;
        public const uint DATA_MODEL_XCP = 2 + 128 + DATA_MODEL_XCP_EVENTS;

        public static readonly uint MONITORING_VARIABLE_ADDRESS_EXTENSION = 253;
        public static readonly string MAX_TRIGGER_VALUE = "MaxTriggerValue";
        public static readonly string DEFAULT_IP_ADDRESS = "0.0.0.0";
    }
}
