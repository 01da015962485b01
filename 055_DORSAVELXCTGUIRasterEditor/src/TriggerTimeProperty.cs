/*
 * Exposes a timer trigger's Time as an unsigned value. A set stores the parsed value only when
 * parsing succeeds and passes the raw input to the base setter in every case. No configuration is
 * given to the base.
 */
using System;

using DORSAVEL.XCT.BLC.Project;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerTimeProperty : DynamicProperty
    {
        private readonly ITimerTrigger m_timerTrigger;

        public TriggerTimeProperty(string name, string description, string category, Type type, bool readOnly, ITimerTrigger timerTrigger)
            : base(name, description, category, type, readOnly, timerTrigger, null)
        {
            m_timerTrigger = timerTrigger;
        }

        public override object GetValue(object component)
        {
            // Returned as the raw value, not formatted as a hex string the way the address
            // properties are.
            return m_timerTrigger.Time;
        }

        public override void SetValue(object component, object value)
        {
            ulong time;
            if (ServiceProxy.ValidUlongValue(value, out time))
                m_timerTrigger.Time = time;

            base.SetValue(component, value);
        }
    }
}
