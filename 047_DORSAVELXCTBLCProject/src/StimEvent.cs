/*
 * A trigger that stands for a STIM event with an event number. When the trigger is written into
 * the XETK specific raster blob, the number goes into STIM_EVENT and the other trigger fields,
 * including START_MEASUREMENT_EVENT, are set to -1.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    internal class StimEvent : Trigger, IStimEvent
    {
        private string m_pErrorMessage;
        private ulong m_hEventNumber = 1;

        public StimEvent(uint id, ITriggers triggers)
            : base(id, triggers)
        {
            // The id passed to the base constructor also becomes the event number, replacing the
            // initial 1.
            m_hEventNumber = id;
        }

        public override void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
            base.ExtractData(ohiXETK_SPECIFIC);

            // Set after the base call, so these values overwrite what the base wrote.
            ohiXETK_SPECIFIC.TRIGGER_NO = -1;
            ohiXETK_SPECIFIC.TIMER = -1;
            ohiXETK_SPECIFIC.TRACE_TRIGGER = -1;

            ohiXETK_SPECIFIC.STIM_EVENT = (long)m_hEventNumber;

            ohiXETK_SPECIFIC.START_MEASUREMENT_EVENT = -1;
        }

        public override string Name
        {
            get { return ServiceProxy.ResourceService.LoadString("Text.Trigger.StimEvent.NamePrefix"); }
        }

        public override bool Equals(object obj)
        {
            IStimEvent ev = obj as IStimEvent;

            // Equality uses only the event number of any IStimEvent.
            return (null != ev && this.m_hEventNumber == ev.EventNumber);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ulong EventNumber
        {
            get { return m_hEventNumber; }
            set
            {
                // Setting the same number again leaves the modified flag unchanged.
                if (m_hEventNumber != value)
                {
                    m_hEventNumber = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        public string ErrorMessage
        {
            get { return m_pErrorMessage; }
            set { m_pErrorMessage = value; }
        }
    }
}
