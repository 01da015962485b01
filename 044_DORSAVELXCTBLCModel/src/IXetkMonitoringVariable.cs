namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// One monitoring variable. Most fields are write-only and are filled from the configuration.
    /// UpdateRawBytes then decodes the data, and the Display members show it.
    /// </summary>
    public interface IXetkMonitoringVariable
    {
        /// <summary>
        /// Write bytes into XCPv1 data buffer to model object
        /// </summary>
        /// <param name="byteOrder">byte order format: Big and/or Little endian</param>
        /// <param name="dataBuffer">content of data buffer</param>
        void UpdateRawBytes(EXetkMonVarByteOrder byteOrder, byte[] dataBuffer);

        /// <summary>
        /// Returns true if the variable is displayed in the given user mode.
        /// </summary>
        /// <param name="extendedUserMode">True for the extended user mode.</param>
        bool DisplayVariable(bool extendedUserMode);

        /// <summary>
        /// Returns the Name for display or internal use. A2L object and FlashWizard.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Returns the Value for display or internal use. A2L object and FlashWizard.
        /// </summary>
        string DisplayValue { get; }

        /// <summary>
        /// Returns the ToolTip used for debugging. A2L object and FlashWizard.
        /// </summary>
        string DisplayToolTip { get; }

        /// <summary>
        /// Returns the identifier for display.
        /// </summary>
        string DisplayIdent { get; }

        /// <summary>
        /// 01: Name
        /// 02: Alias
        /// 04: GroupName
        /// 08: GroupAlias
        /// 	 16: Hex
        /// 	 32: Phy
        /// </summary>
        uint DisplayConfig { get; set; }

        /// <summary>
        ///  Overall display configuration.
        /// </summary>
        uint DisplayConfigOverall { get; }

        /// <summary>
        /// Mandatory - no validation
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Optional as XML.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Optional as XML.
        /// </summary>
        string Reference { get; set; }

        /// <summary>
        /// Address space 0..4294967295.
        /// </summary>
        uint Address { get; set; }

        /// <summary>
        /// Address space 0..4294967295.
        /// </summary>
        uint AddressExtension { get; set; }

        /// <summary>
        /// 1 = UC, 2 = SC, 4 = UI, 8 = SI, 16 = SL, 32 = UL, 64 = F, 128 = DF, 256 = LL
        ///  512 = ULL, 1024 = SLL, 2048 = Blob, 4096 = Mask32, 8192 = Mask64
        /// </summary>
        DataType DataType { get; set; }
        IXetkMonitoringCompuMethod CompuMethod { get; }

        /// <summary>
        /// The size of the variable.
        /// </summary>
        uint Size { set; }

        /// <summary>
        /// Gets the Resolution.
        /// Optional - no validation
        /// A2L requires a value in the range min -15 ... +15
        /// </summary>
        int Resolution { set; }

        /// <summary>
        /// Gets the Acurracy.
        /// Optional - no validation
        /// A2L requires a value in the range min -15 ... +15
        /// </summary>
        double Accuracy { set; }

        /// <summary>
        /// Together with user setting, it is used to calculate the display color.
        /// Optional - no validation, but must be a symetrical interval between double.NegativeInfinity ... double.PorsitiveInfinity
        /// </summary>
        double LowerLimit { set; }

        /// <summary>
        /// Together with user setting, it is used to calculate the display color.
        /// Optional - no validation, but must be a symetrical interval between double.NegativeInfinity ... double.PorsitiveInfinity
        /// </summary>
        double UpperLimit { set; }

        /// <summary>
        /// Mask needed for values with bit operation semantic.
        /// Optional - no validation
        /// Mask 0..18446744073709551615
        /// </summary>
        ulong BitMask { set; }

        /// <summary>
        /// Group name is to be sorted under this group in FlashWizard.
        /// This is as provided in XML not representation in A2L.
        /// Mandatory - no validation
        /// </summary>
        string Group { get; set; }

        /// <summary>
        /// Gets the pointer (index) to data bytes in XCP package in a read direction series.
        /// </summary>
        uint BufferOffset { set; }

        /// <summary>
        /// Sets the conversion of the variable.
        /// </summary>
        object Conversion { set; }

        /// <summary>
        /// This can be read as well as written. It drives DisplayVariable.
        /// </summary>
        EXetkMonVarUserMode UserMode { get; set; }
    }
}
