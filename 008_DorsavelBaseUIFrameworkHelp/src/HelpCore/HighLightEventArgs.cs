namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    using System;
    
    /// <summary>
    /// Event Argument class to pass highlight data to an OnlineHelpDeveloper for further processing.
    /// </summary>
    public class HighLightEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs a new HighLightEventArgs instance with a row to highlight.
        /// </summary>
        /// <param name="row">The row to highlight.</param>
        public HighLightEventArgs(MappingDB.ControlsRow row)
        {
            // The row is kept as given; it may be null.
            this.row = row;
        }

        /// <summary>Returns the row to be highlighted.</summary>
        public MappingDB.ControlsRow CtlToHighlight
        {
        	// This is the same row instance that was passed in, so changes to it affect the
        	// database.
        	get { return row; }
        }
        
        private MappingDB.ControlsRow row;
    }
}
