/*
 * A grid property for a timer trigger. Reading returns the trigger's ID member, while a set writes
 * a parsed unsigned value to TimerId. No configuration is passed to the base.
 */
using System;

using DORSAVEL.XCT.BLC.Project;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TimerIdProperty : DynamicProperty
    {
        private readonly ITimerTrigger m_timerTrigger;

        public TimerIdProperty(string name, string description, string category, Type type, bool readOnly, ITimerTrigger timerTrigger)
            : base(name, description, category, type, readOnly, timerTrigger, null)
        {
            m_timerTrigger = timerTrigger;
        }

        public override object GetValue(object component)
        {
            return m_timerTrigger.ID;
        }

        public override void SetValue(object component, object value)
        {
            ulong id;
            // Unparsable input skips the assignment, but unlike most setters here, base.SetValue
            // still runs.
            if (ServiceProxy.ValidUlongValue(value, out id))
                m_timerTrigger.TimerId = id;

            base.SetValue(component, value);
        }
    }
}
