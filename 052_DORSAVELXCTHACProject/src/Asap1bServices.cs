/*
 * Holds the numeric IDs for general service requests. Data-model IDs are offsets from 0x100 and
 * device IDs are offsets from 0x200. Separate values cover positive and negative acknowledgement
 * and the alias service.
 */
namespace DORSAVEL.XCT.HAC.Project
{
	/// <summary>
	/// The ASAP1b service IDs
	/// </summary>
    class Asap1bServices
    {
        public const uint POS_ACKNOWLEDGE = 0x0000;

        /// <summary>
        /// Base of the data-model block, kept private so only the derived IDs are visible.
        /// </summary>
        const uint DM  					    = 0x00000100;
		public const uint DM_SET_DATA_MODEL		= DM + 0x01;
		public const uint DM_DELETE_DATA_MODEL	= DM + 0x02;

		const uint XCT 					= 0x00000200;
		public const uint XCT_GET_HW_STATE 			= XCT + 0x01;
		public const uint XCT_READ_CONFIGURATION 	= XCT + 0x02;
		public const uint XCT_WRITE_CONFIGURATION 	= XCT + 0x03;
		public const uint XCT_GET_CONNECTION_STATE 	= XCT + 0x04;
		public const uint XCT_RESET_ECU 			= XCT + 0x05;
		public const uint XCT_GET_ECU_RESET_STATE 	= XCT + 0x06;
		public const uint XCT_GET_IP_SETTINGS 		= XCT + 0x07;
		public const uint XCT_WRITE_IP_SETTINGS 	= XCT + 0x08;
		public const uint XCT_SWITCH_TO_PAGE		= XCT + 0x09;
		public const uint XCT_GET_CURRENT_PAGE		= XCT + 0x0A;
		public const uint XCT_UPLOAD				= XCT + 0x0B;
		public const uint XCT_DOWNLOAD				= XCT + 0x0C;
        public const uint XCT_GET_DEVICE_INFO       = XCT + 0x0E;
        public const uint XCT_DOWNLOAD_HEX_FILE		= XCT + 0x0F;
        public const uint XCT_GET_DEFAULT_IP_SETTINGS = XCT + 0x12;
        public const uint XCT_DOWNLOAD_FLASH_CONFIG  = XCT + 0x13;
        public const uint XCT_UPLOAD_FLASH_CONFIG = XCT + 0x14;
        public const uint XCT_UPLOAD_MONITORING = XCT + 0x15;
        public const uint XCT_CREATE_XCP_DEVICE_CONFIGURATION = XCT + 0x16;
        /// <summary>
        /// Marks the top of the 0x200 block, so every device ID lies between XCT and this value,
        /// 0x2FF.
        /// </summary>
        public const uint XCT_UPPER_BOUND           = XCT + 0xFF;

		public const uint OHI_SET_ALIAS			= 0x00000500;
		
		/// <summary>
		/// All 32 bits set, so it differs from every request ID above.
		/// </summary>
		public const uint NEG_ACKNOWLEDGE 	= 0xFFFFFFFF;
    }
}
