/*
 * Holds two settable integer selections, one for calibration handles and one for fixed distab.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IProjectConfigFileRadioButtonsSelection
    {
        int RadioButtonCalibrationHandlesSelection { get; set; }

        int RadioButtonFixedDistabSelection { get; set; }
    }
}
