namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Columns of the calibration handle table (column 0 holds the row headers); the index the table passes to
    /// ICalibrationHandleComparerProvider.ProvideComparer.
    /// </summary>
    public enum CalibrationHandlesTableColumn
    {
        calibrationHandlesColumnStatus = 1,
        calibrationHandlesColumnName = 2,
        calibrationHandlesColumnHandle = 3,
        calibrationHandlesColumnOrigAddress = 4,
        calibrationHandlesColumnSize = 5,
        calibrationHandlesColumnEmuAddress = 6,
        calibrationHandlesColumnUsage = 7,
    }
}
