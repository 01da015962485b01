namespace DORSAVEL.XCT.GUI.TimerTrigger
{
    /// <summary>
    /// This class serves as a central container for string constants.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The C'tor
        /// </summary>
        public Constants()
        {
        }
    }
}
