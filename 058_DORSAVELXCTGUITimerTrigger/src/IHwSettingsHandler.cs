using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// Raised by a handler whose rows must be shown again (for example after a plausibility check).
    /// </summary>
    public delegate void HwSettingsHandlerEventHandler(IHwSettingsHandler handler);

    /// <summary>
    /// One group of hardware settings in the HW settings grid: it tells how many rows it needs,
    /// writes them from a start row, takes edited values back and reports its error row.
    /// </summary>
    public interface IHwSettingsHandler
    {
        event HwSettingsHandlerEventHandler RefreshTriggered;

        IConfiguration Configuration { set; }

        IConfiguration ComparedConfiguration { set; }

        int RequiredLineCount { get; }

        void DisplayData(ref int rowIndex);

        /// <summary>
        /// Applies the edited cell text of a row; returns the text to put back into the cell when
        /// the value was refused, else null.
        /// </summary>
        string SetFeatureValue(int rowIndex, string featureVal);

        bool GetErrorItem(out int errorIndex, out string message);
    }
}
