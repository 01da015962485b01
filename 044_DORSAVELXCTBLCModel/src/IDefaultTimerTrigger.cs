namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// IDefaultTimerTrigger
    /// </summary>
    public interface IDefaultTimerTrigger
    {
        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        uint Index { get; }

        /// <summary>
        /// Gets the trigger number.
        /// </summary>
        /// <value>
        /// The trigger number.
        /// </value>
        uint TriggerNumber { get; }
    }
}
