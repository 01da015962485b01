namespace Dorsavel.ETKA2LHandler
{
    public class PublicConstants
    {
        #region public constants
        // min max value for timer period
        public const ulong MIN_TIMER_PERIOD = 10; // in us
        /// <summary>
        /// Both limits are in microseconds, so the period ranges from 10 µs to 1 s.
        /// </summary>
        public const ulong MAX_TIMER_PERIOD = 1000000; // in us
        // default area id for local DISTAB 
        public const string LOCAL_DISTAB_AREA_ID = "LOCAL_DISTAB_AREA_ID";
        #endregion
    }
}
