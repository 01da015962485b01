using System.Runtime.InteropServices;
namespace Dorsavel.Base.UI.Framework.Help.HelpCore {
	/// <summary>Constants used internaly.</summary>
	[ComVisible(true)]
	public abstract class HelpConstants {
		
		/// <summary>
		/// Protected so the class can only be derived from; it holds static values only.
		/// </summary>
		protected HelpConstants() {}
		
		/// <summary>The Value for the database column HelpFiles entry to indicate that the default help file should be used.</summary>
		public static readonly string DEFAULT_FILENAME = "<default>";
		
		/// <summary>The default extension of the help files.</summary>
		public static readonly string DEFAULT_HELPFILE_EXTENSION = "chm";
		
		/// <summary>The suffix of the helpfiles where the mapping database object is stored.</summary>
		public static readonly string MAP_EXTENSION = "_map.xml";
		
		/// <summary>The string to indicate  that no topic shall be searched for the Control but that the default topic of the mapped HelpFile should be opened.</summary>
		public static readonly string DEFAULT_TOPIC = string.Empty;
		
		/// <summary>Value to indicate that no value is mapped in range column.</summary>
		public static readonly string DEFAULT_RANGE_VALUE = string.Empty;

        /// <summary>Value to indicate that the type of the grabber is unknown.</summary>
        public static readonly string DEFAULT_GRABBER_TYPE = "<unknown Gabber>";
		
        /// <summary>
        /// Written into a new Metadata row by ShowEditor when the mapping database has none.
        /// </summary>
        public static readonly int DB_VERSION = 1;
	}
}
