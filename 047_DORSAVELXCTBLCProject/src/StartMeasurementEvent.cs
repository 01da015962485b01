/*
 * A trigger that stands for a start measurement event with an event number. When the trigger is
 * written into the XETK specific raster blob, the event number goes into START_MEASUREMENT_EVENT
 * and the other trigger fields are set to -1.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    internal class StartMeasurementEvent : Trigger, IStartMeasurementEvent
    {
        private string m_pErrorMessage;
        private ulong m_hEventNumber = 1;

        public StartMeasurementEvent(uint id, ITriggers triggers) : base(id, triggers)
        {
            // The constructor's id becomes the event number, replacing the initial 1.
            m_hEventNumber = id;
        }

        public override void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
            base.ExtractData(ohiXETK_SPECIFIC);

            // Runs after the base call, so these -1 values overwrite whatever the base wrote into
            // the other trigger fields.
            ohiXETK_SPECIFIC.TRIGGER_NO = -1;
            ohiXETK_SPECIFIC.TIMER = -1;
            ohiXETK_SPECIFIC.TRACE_TRIGGER = -1;
            ohiXETK_SPECIFIC.STIM_EVENT = -1;

            ohiXETK_SPECIFIC.START_MEASUREMENT_EVENT = (long)m_hEventNumber;
        }

        public override string Name
        {
            // The same resource text for every instance; the event number is not part of it.
            get { return ServiceProxy.ResourceService.LoadString("Text.Trigger.StartMeasurementEvent.NamePrefix"); }
        }

        public override bool Equals(object obj)
        {
            IStartMeasurementEvent ev = obj as IStartMeasurementEvent;

            // Any IStartMeasurementEvent with the same event number is equal, whatever its other
            // data.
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
                // Marks the trigger modified only when the number really changes.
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
