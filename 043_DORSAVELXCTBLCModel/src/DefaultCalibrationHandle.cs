/*
 * Plain data for one default calibration handle; DefaultMemoryLayout.LoadCalibrationHandles
 * numbers the handles from zero in document order and fills address and size from XML.
 */
namespace DORSAVEL.XCT.BLC.Model
{

	public class DefaultCalibrationHandle : IDefaultCalibrationHandle
	{
		#region fields
		private uint handle;
		private ulong originalAddress;
		private ulong size;
		#endregion

		#region new members
		public uint Handle
		{
			get { return handle; }
			set { handle = value; }
		}

		public ulong OriginalAddress
		{
			get { return originalAddress; }
			set { originalAddress = value; }
		}

		public ulong Size
		{
			get { return size; }
			set { size = value; }
		}
		#endregion
	}
}
