namespace DORSAVEL.XCT.GUI.Project
{
	/// <summary>
	/// Unknown is the first member, so it is this enum's default value.
	/// </summary>
	public enum MlEcuSelectionType
	{
		/// <summary>
		/// No valid selection state
		/// </summary>
		Unknown,
		/// <summary>
		/// A ML_ECU stub is selected in the GUI
		/// </summary>
		MlEcuSelected,
		/// <summary>
		/// Something besides a ML_ECU stub is selected in the GUI
		/// </summary>
		OtherDeviceSelected
	}
}
