namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Interface for Xetk Monitoring Compu Methods
    /// </summary>
    public interface IXetkMonitoringCompuMethod
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        string Format { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        string Unit { get; set; }

        /// <summary>
        /// Gets or sets the coeffs.
        /// </summary>
        string Coeffs { get; set; }

        /// <summary>
        /// Gets the hexadecimal string of the raw value.
        /// </summary>
        /// <param name="sizeValue">Raw Value size in bytes</param>
        /// <param name="rawValue">Raw Value bytes</param>
        /// <returns>hexadecimal string</returns>
        string GetHexString(uint sizeValue, byte[] rawValue);

        /// <summary>
        /// Calculate the propysicial value
        /// </summary>
        /// <param name="sizeValue">Raw value size</param>
        /// <param name="rawValue">Raw value bytes</param>
        /// <returns>Physicial value</returns>
        double Calculate(uint sizeValue, byte[] rawValue);

        /// <summary>
        /// Gets the formatted physicial value string.
        /// </summary>
        /// <param name="value">Physicial value</param>
        /// <returns>Formatted physicial value string</returns>
        string GetPhysString(double value);
    }
}
