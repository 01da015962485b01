namespace ValreRex.ASAP2.Parser
{
	/// <summary>
	/// Class to hold Constants
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Constant indicating maximum number of lines of the ASAP2 file to be
		/// checked. (2^18-1)
		/// </summary>
		private const int MAXIMUM_CHECK_KW_LINENO = 262143;
	}
}
