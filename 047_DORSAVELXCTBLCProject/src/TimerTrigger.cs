/*
 * Models a timer-driven trigger whose period and timer number are kept inside limits read from the
 * owner's model data. Setters clamp out-of-range input to the nearest limit, log a warning with
 * the requested and allowed values, and mark the trigger modified. A new period is also pushed to
 * the owner raster's minimum time, and a new timer number starts a plausibility check over the
 * project rasters. ExtractData and ExtractTimerSpecificData copy the ID and period into export
 * elements, and when its last owner is removed the trigger deletes itself from its collection.
 */
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    internal class TimerTrigger : Trigger, ITimerTrigger
    {
        private ulong m_maxRate;
        private ulong m_minRate;
        /// <summary>
        /// Each limit is read from the model data on its first access after an owner exists, then
        /// cached for the lifetime of the trigger, so later model changes are not picked up.
        /// </summary>
        private bool m_minRateInitialized = false;
        private bool m_maxRateInitialized = false;
        private ulong m_time;
        private ulong _maxTimerId;
        private bool _maxTimerIdInitialized = false;

        public TimerTrigger(uint id, ulong time, ITriggers triggers)
            : base(id, triggers)
        {
            m_time = time;
        }

        ulong ITimerTrigger.Time
        {
            get { return m_time; }
            set
            {
                if (value != m_time)
                {
                    // The minimum is checked first. Example with MinRate 100 and MaxRate 10000: 50
                    // is stored as 100, 20000 as 10000, and 500 unchanged. Both clamped cases log
                    // the requested value together with the limit that was used.
                    if (value < ((ITimerTrigger)this).MinRate)
                    {
                        m_time = ((ITimerTrigger)this).MinRate;
                        ServiceProxy.Logging.AddResourceEntry("Text.Trigger.TimerTrigger.OutOfBounds", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { this.GetOwnerName(), value, ((ITimerTrigger)this).MinRate, ((ITimerTrigger)this).MaxRate, ((ITimerTrigger)this).MinRate });
                    }
                    else if (value > ((ITimerTrigger)this).MaxRate)
                    {
                        m_time = ((ITimerTrigger)this).MaxRate;
                        ServiceProxy.Logging.AddResourceEntry("Text.Trigger.TimerTrigger.OutOfBounds", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { this.GetOwnerName(), value, ((ITimerTrigger)this).MinRate, ((ITimerTrigger)this).MaxRate, ((ITimerTrigger)this).MaxRate });
                    }
                    else
                    {
                        m_time = value;
                    }

                    // The stored, possibly clamped, period becomes the owner raster's minimum time
                    // before the modified flag is set.
                    this.UpdateConfigRasterTime(m_time);
                    ((IModifiable)this).ModificationController.Modified = true;
                }
            }
        }

        ulong ITimerTrigger.MinRate
        {
            get
            {
                // Without an owner the field stays 0 and nothing is cached, so until an owner
                // exists both limits read 0.
                if (!m_minRateInitialized && ((ITrigger)this).HasOwner)
                {
                    IModelData modelData = ((ITrigger)this).Owner.ConfigRasters.ConfigData.Configuration.ModelData;
                    m_minRate = modelData.VisualParameters.TriggerLayout.TimerTrigger.Rate.MinRate;
                    m_minRateInitialized = true;
                }

                return m_minRate;
            }
        }

        ulong ITimerTrigger.MaxRate
        {
            get
            {
                if (!m_maxRateInitialized && ((ITrigger)this).HasOwner)
                {
                    IModelData modelData = ((ITrigger)this).Owner.ConfigRasters.ConfigData.Configuration.ModelData;
                    m_maxRate = modelData.VisualParameters.TriggerLayout.TimerTrigger.Rate.MaxRate;
                    m_maxRateInitialized = true;
                } 

                return m_maxRate;
            }
        }

        ulong ITimerTrigger.TimerId
        {
            get { return ((ITrigger)this).ID; }
            set
            {
                // Timer numbers run from 1 to the model's MaxLines value. Example with a maximum
                // of 8: 0 becomes 1, 12 becomes 8 and 5 stays 5. Unlike the other setters, this
                // one sets the modified flag and runs the project rasters' plausibility check even
                // when the number is unchanged.
                if (value < 1)
                {
                    ((ITrigger)this).ID = 1;
                    ServiceProxy.Logging.AddResourceEntry("Text.Trigger.TimerTrigger.TimerIdOutOfBounds", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { this.GetOwnerName(), value, 1, this.GetMaxTimerId()});
                }
                else if (value > this.GetMaxTimerId())
                {
                    ((ITrigger)this).ID = this.GetMaxTimerId();
                    ServiceProxy.Logging.AddResourceEntry("Text.Trigger.TimerTrigger.TimerIdOutOfBounds", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { this.GetOwnerName(), value, 1, this.GetMaxTimerId()});
                }
                else
                {
                    ((ITrigger)this).ID = value;
                }
                ((IModifiable)this).ModificationController.Modified = true;
                ((ITrigger)this).Owner.ProjectRaster.ProjectRasters.PlausibilityCheck();
            }
        }

        /// <summary>
        /// Exports the ID and the current period without any range check.
        /// </summary>
        void ITimerTrigger.ExtractTimerSpecificData(TP_BLOBTIMER_CFGTIMER ohiTP_BLOBTIMER_CFGTIMER)
        {
            ohiTP_BLOBTIMER_CFGTIMER.TIMER_ID = ((ITrigger)this).ID;
            ohiTP_BLOBTIMER_CFGTIMER.TIMER_PERIOD = m_time;
        }

        /// <summary>
        /// Nothing is exported for an unowned trigger. The base fills the common fields first, then
        /// this trigger marks itself as timer-driven by writing its ID to TIMER and -1 to the other
        /// trigger kinds.
        /// </summary>
        public override void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
            if (!((ITrigger)this).HasOwner)
            {
                return;
            }

            base.ExtractData(ohiXETK_SPECIFIC);
            ohiXETK_SPECIFIC.TRIGGER_NO = -1;
            ohiXETK_SPECIFIC.TIMER = (long)((ITrigger)this).ID;
            ohiXETK_SPECIFIC.TRACE_TRIGGER = -1;
            ohiXETK_SPECIFIC.STIM_EVENT = -1;
            ohiXETK_SPECIFIC.START_MEASUREMENT_EVENT = -1;
        }

        public override string Name 
        {
            get 
            {
                if (((ITrigger)this).HasOwner)
                {
                    return ((ITrigger)this).Owner.ProjectRaster.Name;
                }
                return "";
            }
        }

        /// <summary>
        /// Removing the last owner also removes the trigger from its collection.
        /// </summary>
        public override void RemoveOwner(IConfigRaster owner)
        {
            base.RemoveOwner(owner);
            if (!((ITrigger)this).HasOwner)
            {
                ((ITrigger) this).Triggers.DeleteTimerTrigger(this);
            }
        }

        /// <summary>
        /// Two timer triggers are equal when their names match, so triggers whose owner rasters
        /// share a name count as equal, and so do two unowned triggers, whose names are both empty.
        /// </summary>
        public override bool Equals(object obj)
        {
            ITimerTrigger other = obj as ITimerTrigger;
            return other != null && ((ITrigger)this).Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Without an owner the period is kept only in this trigger.
        /// </summary>
        private void UpdateConfigRasterTime(ulong time)
        {
            if (!((ITrigger)this).HasOwner)
            {
                return;
            }
            ((ITrigger)this).Owner.ProjectRaster.RasterMinTime = time;

        }

        /// <summary>
        /// Returns null when there is no owner and is used only to fill warning messages.
        /// </summary>
        private string GetOwnerName() {
            return (this as ITrigger)?.Owner?.ProjectRaster.Name;
        }

        /// <summary>
        /// Cached like the rate limits: it is read from the model's MaxLines once an owner exists
        /// and is 0 before that.
        /// </summary>
        private ulong GetMaxTimerId() {

            if (!_maxTimerIdInitialized && ((ITrigger)this).HasOwner) {
                IModelData modelData = ((ITrigger)this).Owner.ConfigRasters.ConfigData.Configuration.ModelData;
                _maxTimerId = modelData.VisualParameters.TriggerLayout.TimerTrigger.MaxLines;
                _maxTimerIdInitialized = true;
            }
            return _maxTimerId;
        }
    }
}
