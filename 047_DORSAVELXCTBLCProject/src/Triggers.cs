using System;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
	/// <summary>
	/// Holds the hardware, timer and trace triggers of one project and exports them into the probe
	/// configuration data. Timer and trace triggers are found by raster name or by ID, and ID 0 is
	/// reserved for the dynamic triggers.
	/// </summary>
	internal class Triggers : ITriggers
	{
	  #region fields.

	  private readonly IList<IHardwareTrigger> m_hardwareTriggers;
	  private readonly ModificationController m_modificationController;
	  private readonly INotificationController m_notificationController;
	  private readonly IList<ITimerTrigger> m_timerTriggers;
	  private readonly IList<ITraceTrigger> m_traceTriggers;
      private IProjectData m_projectData;
	  
	  private bool traceTriggerByValue;
	  private IHardwareTrigger dynamicHardwareTrigger;
	  private ITraceTrigger dynamicTraceTrigger;

	  private string ecuIdOffset;
	  private string ecuIdError;

	  #endregion fields.

      /// <summary>
      /// Initializes a new instance of the <see cref="Triggers"/> class.
      /// </summary>
	  public Triggers(IProjectData projectData)
	  {
          this.m_projectData = projectData;

          // Create modification controller.
		  m_modificationController = new ModificationController();
		  m_modificationController.Owner = this;
		  
		  m_notificationController = new NotificationController();
		  m_notificationController.Owner = this;

		  m_hardwareTriggers = new List<IHardwareTrigger>();
		  m_timerTriggers = new List<ITimerTrigger>();
		  m_traceTriggers = new List<ITraceTrigger>();
          // The dynamic triggers use ID 0. New timer and trace triggers get IDs from 1 upwards, so
          // they never collide with these.
          this.dynamicHardwareTrigger = new HardwareTrigger(0, this);
          this.dynamicTraceTrigger = new TraceTrigger(0, 0, null, null, this);
	  }

	  #region Properties

	  /// <summary>
	  /// Implements IModifiable.ModificationController.
	  /// </summary>
	  IModificationController IModifiable.ModificationController
	  {
		get { return m_modificationController; }
	  }

	  /// <summary>
	  /// Implements INotifiable.NotificationController.
	  /// </summary>
	  INotificationController INotifiable.NotificationController
	  {
		get { return m_notificationController; }
	  }

      /// <summary>
      /// Implements ITriggers.HardwareTrigger.
      /// </summary>
      IList<IHardwareTrigger> ITriggers.HardwareTrigger
	  {
		get { return m_hardwareTriggers; }
	  }

      /// <summary>
      /// Implements ITriggers.TimerTrigger.
      /// </summary>
      IList<ITimerTrigger> ITriggers.TimerTrigger
	  {
		get { return m_timerTriggers; }
	  }

      /// <summary>
      /// Implements ITriggers.TraceTrigger.
      /// </summary>
      IList<ITraceTrigger> ITriggers.TraceTrigger
	  {
		get { return m_traceTriggers; }
	  }

      /// <summary>
      /// Implements ITriggers.
      /// </summary>
      string ITriggers.EcuIdOffset
      {
          get { return this.ecuIdOffset; }
          set
          {
              // Values that do not parse as an unsigned number are dropped without any error. Null
              // or empty is accepted and clears the offset.
              if (this.ecuIdOffset != value && this.EcuIdValueIsValid(value))
              {
                  this.ecuIdOffset = value;
                  this.m_modificationController.Modified = true;
              }
          }
      }

      /// <summary>
      /// Checks whether a new value for the ECU-ID offset is valid.
      /// </summary>
      /// <param name="value">A string containing the new value to check.</param>
      /// <returns>Returns <c>true</c> if the value is valid, otherwise <c>false</c>.</returns>
      private bool EcuIdValueIsValid(string value)
      {
          // An empty offset counts as valid. ExtractData then leaves out the ECU_ID element.
          if (String.IsNullOrEmpty(value))
          {
              return true;
          }

          ulong ucValue;

          if(FunctionLibrary.Converters.TryGetULongValue(value, out ucValue))
          {
              return true;
          }

          return false;
      }

	  #endregion Properties

	  #region Interface ITriggers.

	  /// <summary>
	  /// Gets a timer trigger.
	  /// </summary>
	  /// <param name="name">The name.</param> 
      /// <returns>The corresponding timer trigger object or <c>null</c> if it does not exist.</returns>
      ITimerTrigger ITriggers.GetTimerTrigger(string name)
	  {

		foreach (var timerTrigger in m_timerTriggers)
		{
		  if (timerTrigger.Name.Equals(name))
		  {
			return timerTrigger;
		  }
		}
        return null;
	  }

	  /// <summary>
	  /// Gets a timer trigger.
	  /// </summary>
	  /// <param name="id">The id.</param>
	  /// <returns>The corresponding timer trigger object or <c>null</c> if it does
	  /// not exist.</returns>
	  ITimerTrigger ITriggers.GetTimerTrigger(ulong id)
	  {

		foreach (var timerTrigger in m_timerTriggers)
		{
		  if (timerTrigger.ID.Equals(id))
		  {
			return timerTrigger;
		  }
		}
        return null;
	  }

      /// <summary>
      /// Gets the dynamic hardware trigger.
      /// </summary>
      /// <returns>Returns the dynamic hardware trigger</returns>
      public IHardwareTrigger GetDynamicHardwareTrigger()
      {
          return this.dynamicHardwareTrigger;
      }

       /// <summary>
      /// Gets the dynamic trace trigger.
      /// </summary>
      /// <returns>Returns the dynamic trace trigger</returns>
      public ITraceTrigger GetDynamicTraceTrigger()
      {
          return this.dynamicTraceTrigger;
      }

	  /// <summary>
	  /// Gets a hardware trigger.
	  /// </summary>
	  /// <param name="id">The id.</param>
	  /// <returns>The corresponding hardware trigger object or <c>null</c> if it
	  /// does not exist.</returns>
	  IHardwareTrigger ITriggers.GetHardwareTrigger(ulong id)
      {
          // ID 0 maps to the dynamic hardware trigger only when a Distab configuration exists.
          // Otherwise the list is searched, and it normally holds IDs from 1 upwards.
          if (id == 0 && this.m_projectData != null && this.m_projectData.DistabConfiguration != null)
          {
              return this.dynamicHardwareTrigger;
          }
          foreach (var hardwareTrigger in m_hardwareTriggers)
          {
              if (hardwareTrigger.ID.Equals(id))
            {
              return hardwareTrigger;
            }
		  }
          return null;
	  }

	  /// <summary>
	  /// Gets a trace trigger.
	  /// </summary>
	  /// <param name="name">The name.</param> 
	  /// <returns>The corresponding trace trigger object or <c>null</c> if it
	  /// does not exist.</returns>
	  ITraceTrigger ITriggers.GetTraceTrigger(string name)
	  {

		foreach (var traceTrigger in m_traceTriggers)
		{
		  if (traceTrigger.Name.Equals(name))
		  {
			return traceTrigger;
		  }
		}
        return null;
	  }

	  /// <summary>
	  /// Creates a new stim event with the specified ID.
	  /// </summary>
	  /// <param name="id">A uint value containing the ID of the stim event.</param>
	  /// <returns>The newly created stim event.</returns>
	  public IStimEvent GetStimEvent(uint id)
	  {
		  var stimEvent = new StimEvent(id,this);
		  stimEvent.ModificationController.Parent = this;
		  return stimEvent;
	  }

	  /// <summary>
	  /// Creates a new start measurement event with the specified ID.
	  /// </summary>
	  /// <param name="id">A uint value containing the ID of the start measurement event.</param>
	  /// <returns>The newly created start measurement event.</returns>
	  public IStartMeasurementEvent GetStartMeasurementEvent(uint id)
	  {
		  var startMeasEvent = new StartMeasurementEvent(id,this);
		  startMeasEvent.ModificationController.Parent = this;
		  return startMeasEvent;
	  }

	  /// <summary>
	  /// Gets a trace trigger.
	  /// </summary>
	  /// <param name="id">The id.</param>
	  /// <returns>The corresponding trace trigger object or <c>null</c> if it
	  /// does not exist.</returns>
	  ITraceTrigger ITriggers.GetTraceTrigger(ulong id)
	  {
        // Unlike the hardware lookup, ID 0 always returns the dynamic trace trigger, whatever the
        // project data.
        if (id == 0)
        {
                return this.dynamicTraceTrigger;
        }
        foreach (var traceTrigger in m_traceTriggers)
		{
		  if (traceTrigger.ID == id)
		  {
			return traceTrigger;
		  }
		}
        return null;
	  }

	  /// <summary>
	  /// Populates the hardware triggers and stim events.
	  /// </summary>
	  /// <param name="modelData">The model.</param>
	  void ITriggers.Populate(IModelData modelData)
	  {
        // If the model has no trigger layout, the existing lists are left untouched rather than
        // cleared.
        if (!modelData.VisualParameters.TriggerLayout.IsAvailable)
			return;

		this.FillHardwareTrigger(modelData);
		this.FillStimEvents(modelData);
	  }

	  /// <summary>
	  /// Writes timer and trace triggers into TP_BLOB, creating missing containers as needed. Timer
	  /// entries are merged into existing data, but the trace configuration is always replaced
	  /// completely.
	  /// </summary>
	  void ITriggers.ExtractData(ETK_XETK_DATA ohiData)
	  {
        if (ohiData.TP_BLOB == null)
          ohiData.TP_BLOB = new TP_BLOB();

		if (m_timerTriggers.Count > 0)
		{
          // All timers go into the first TIMER_CFG element. It is created when missing or empty.
          if (ohiData.TP_BLOB.TIMER_CFG == null || ohiData.TP_BLOB.TIMER_CFG.Length == 0)
          {
            ohiData.TP_BLOB.TIMER_CFG = new TP_BLOBTIMER_CFG[1];
            ohiData.TP_BLOB.TIMER_CFG[0] = new TP_BLOBTIMER_CFG();
          }

		  foreach (var timerTrigger in m_timerTriggers)
		  {
            // Timers that no raster owns are not exported.
            if (timerTrigger.HasOwner)
              {
                TP_BLOBTIMER_CFGTIMER ohiTimerTrigger = new TP_BLOBTIMER_CFGTIMER();

                bool append = true;

                if (ohiData.TP_BLOB.TIMER_CFG[0].TIMER != null
                  && ohiData.TP_BLOB.TIMER_CFG[0].TIMER.Length > 0)
                {
                  // A timer ID already present in the data is not appended again, so repeated
                  // extraction does not duplicate entries. SingleOrDefault throws if the existing
                  // data already holds that ID twice.
                  TP_BLOBTIMER_CFGTIMER existingTimerTrigger = ohiData.TP_BLOB.TIMER_CFG[0].TIMER
                    .SingleOrDefault(s => s.TIMER_ID == timerTrigger.ID);

                  append = existingTimerTrigger == null;
                }

                if (append)
                {
                  AppendTimerTrigger(ohiData.TP_BLOB.TIMER_CFG[0], ohiTimerTrigger);
                  timerTrigger.ExtractTimerSpecificData(ohiTimerTrigger);
                }
			  }
		  }
		}

		if (m_traceTriggers.Count > 0)
		{
            // In by-value mode only the first trace trigger is exported, as a single entry. The
            // ECU ID offset is attached to it.
            if (this.traceTriggerByValue)
            {
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG = new TP_BLOBTRACE_TRIGGER_CFG[1];
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0] = new TP_BLOBTRACE_TRIGGER_CFG();

                TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER();
                this.m_traceTriggers[0].ExtractTraceByValueSetting( tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER);

                ulong ecuIdOffsetValue;
                if (!String.IsNullOrEmpty(this.ecuIdOffset) && FunctionLibrary.Converters.TryGetULongValue(this.ecuIdOffset, out ecuIdOffsetValue))
                {
                  tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER.ECU_ID = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERECU_ID();
                  tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER.ECU_ID.ECU_ID_VALUE = ecuIdOffsetValue;
                }

                ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER[1];
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0] = tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER;
            }
            else
            {

                ohiData.TP_BLOB.TRACE_TRIGGER_CFG = new TP_BLOBTRACE_TRIGGER_CFG[1];
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0] = new TP_BLOBTRACE_TRIGGER_CFG();

                // The array is sized to all trace triggers. Slots of triggers without an owner
                // stay null, so indexes stay aligned with the list.
                ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER[this.m_traceTriggers.Count];

                for (int index = 0; index < this.m_traceTriggers.Count; index++)
                {
                    ITraceTrigger traceTrigger = this.m_traceTriggers[index];
                    if (traceTrigger.HasOwner)
                    {
                        TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER();

                        traceTrigger.ExtractTraceSpecificData(tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER);
                        ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[index] = tp_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER;
                    }
                }
            }
		}
	  }

	  /// <summary>
	  /// Creates a new timer trigger and sets it to the specified owner (raster).
	  /// </summary>
	  /// <param name="owner">The owner.</param>
	  /// <param name="time">The time.</param>
      void ITriggers.CreateTimerTrigger(IConfigRaster owner, ulong time)
	  {
        // delegate
        ((ITriggers)this).CreateTimerTrigger(owner, null, time, true);
	  }

      /// <summary>
      /// Creates a new timer trigger and sets it to the specified owner (raster).
      /// </summary>
      /// <param name="owner">The owner.</param>
      /// <param name="id">The timer trigger id.</param>
      /// <param name="time">The time.</param>
      /// <param name="notify">notification required or not</param>
      void ITriggers.CreateTimerTrigger(IConfigRaster owner, ulong? id, ulong time, bool notify)
      {
          // The name lookup uses the raster name. This assumes timer triggers are named after
          // their raster.
          ITimerTrigger timerTrigger;

          // get timer for the raster
          if (id == null)
          {
              timerTrigger = ((ITriggers)this).GetTimerTrigger(owner.ProjectRaster.Name);
          }
          else
          {
              timerTrigger = ((ITriggers)this).GetTimerTrigger((ulong)id);
          }

          if (timerTrigger == null)
          {
              // A newly created timer starts at the raster's minimum time, and the time argument
              // is ignored. An existing timer takes the given time.
              time = owner.ProjectRaster.RasterMinTime;

              // The cast to uint truncates an explicit ID above uint.MaxValue.
              timerTrigger = new TimerTrigger((uint)(id ?? this.GetTimerTriggerID()), 0, this);
              timerTrigger.ModificationController.Parent = this;
              m_timerTriggers.Add(timerTrigger);
          }

          // The owner is added even if it is already registered with this timer. Any duplicate
          // handling is left to AddOwner.
          timerTrigger.AddOwner(owner);
          timerTrigger.Time = time;

          owner.Trigger = timerTrigger;


          if (notify)
          {
              // Notify subscribers.
              m_modificationController.Modified = true;
              m_notificationController.Notify(this, new TriggersEvents(ETriggerNotification.TimerTriggerAdded, new List<ITimerTrigger> { timerTrigger }));
          }


      }

      /// <summary>
      /// Creates a new StimEvent and sets it to the owner
      /// </summary>
      /// <param name="owner">The owner</param>
      public void CreateStimEvent(IConfigRaster owner)
      {
          var newStimEvent = GetStimEvent(0);

          owner.Trigger = newStimEvent;
      }

      /// <summary>
      /// Creates a new start measurement Event and sets it to the owner
      /// </summary>
      /// <param name="owner">The owner</param>
      public void CreateStartMeasurementEvent(IConfigRaster owner)
      {
          var newEvent = GetStartMeasurementEvent(0);

          owner.Trigger = newEvent;
      }

	  /// <summary>
	  /// Deletes a timer trigger.
	  /// </summary>
      /// <param name="timerTrigger">The timer trigger.</param>
      void ITriggers.DeleteTimerTrigger(ITimerTrigger timerTrigger)
	  {
        if (!this.m_timerTriggers.Contains(timerTrigger))
          return;
		m_timerTriggers.Remove(timerTrigger);

        // Notify subscribers.
		m_modificationController.Modified = true;
        m_notificationController.Notify(this, new TriggersEvents(ETriggerNotification.TimerTriggerDeleted, new List<ITimerTrigger> { timerTrigger }));
	  }

	  /// <summary>
	  /// Creates a new trace trigger and sets it to the specified owner (raster).
	  /// </summary>
	  /// <param name="owner">The owner.</param>
	  /// <param name="address">The trigger address.</param>
	  /// <param name="configuration">The configuration to set.</param>
      /// <param name="ecuId">The ecu id.</param>
      void ITriggers.CreateTraceTrigger(IConfigRaster owner, ulong address, IDictionary<String, String> configuration, ulong? ecuId)
	  {
        // delegate
        ((ITriggers)this).CreateTraceTrigger(owner, null, address, configuration, ecuId, true);
	  }

      /// <summary>
      /// Creates a new trace trigger and sets it to the specified owner (raster).
      /// </summary>
      /// <param name="owner">The owner.</param>
      /// <param name="id">The trace trigger id.</param>
      /// <param name="address">The trigger address.</param>
      /// <param name="configuration">The configuration to set.</param>
      /// <param name="ecuId">The ecu id.</param>
      /// <param name="notify">notification required or not</param>
      void ITriggers.CreateTraceTrigger(IConfigRaster owner, ulong? id, ulong address, IDictionary<String, String> configuration, ulong? ecuId, bool notify)
      {
          ITraceTrigger traceTrigger;

          // get trace for the raster
          if (id == null)
          {
              traceTrigger = ((ITriggers)this).GetTraceTrigger(owner.ProjectRaster.Name);
          }
          else
          {
              traceTrigger = ((ITriggers)this).GetTraceTrigger((ulong)id);
          }

          // create if no such trace trigger
          if (traceTrigger == null)
          {
              // When the count check fails, nothing is created or assigned and no notification is
              // sent. The check returns false only when the owner's configuration or trigger
              // layout is missing.
              if (this.CheckMaximumAllowedTraceCount(owner))
              {
                  traceTrigger = new TraceTrigger((uint)(id ?? this.GetTraceTriggerID()), address, configuration, ecuId, this);
                  traceTrigger.ModificationController.Parent = this;
                  m_traceTriggers.Add(traceTrigger);

                  // Update the dynamic trace trigger
                  if (this.traceTriggerByValue && address != 0)
                  {
                      this.dynamicTraceTrigger.TriggerAddress = address;
                  }
              }
          }

          if (traceTrigger != null)
          {
            traceTrigger.AddOwner(owner);
            owner.Trigger = traceTrigger;

              if (notify)
              {
                  // Notify subscribers.
                  m_modificationController.Modified = true;
                  m_notificationController.Notify(this, new TriggersEvents(ETriggerNotification.TraceTriggerAdded, new List<ITraceTrigger> { traceTrigger }));
              }
          }
      }

	  /// <summary>
	  /// Deletes a trace trigger.
	  /// </summary>
      /// <param name="traceTrigger">The trace trigger.</param>
      void ITriggers.DeleteTraceTrigger(ITraceTrigger traceTrigger)
	  {
        // Deleting an unknown trigger is a no-op and sends no notification.
        if (!this.m_traceTriggers.Contains(traceTrigger))
          return;

        m_traceTriggers.Remove(traceTrigger);

        // Notify subscribers.
        m_modificationController.Modified = true;
        m_notificationController.Notify(this, new TriggersEvents(ETriggerNotification.TraceTriggerDeleted, new List<ITraceTrigger> { traceTrigger }));
	  }

	  void ITriggers.ResetHardwareTriggers()
	  {
		m_hardwareTriggers.Clear();

        ((ITriggers)this).NotifyTriggersUpdated();
	  }

	  /// <summary>
	  /// Notifies subscribers that the triggers have been updated.
	  /// </summary>
	  void ITriggers.NotifyTriggersUpdated()
	  {
		// The event carries an empty timer list and a null trace list.
		m_notificationController.Notify(this, new TriggersEvents(ETriggerNotification.TriggersUpdated, new List<ITimerTrigger>()));
	  }

	  void ITriggers.PlausibilityCheck()
	  {
		this.CheckTraceTriggerEcuIds();
	  }

      private void CheckTraceTriggerEcuIds()
      {
        // Cleared first, so Valid becomes true again when no conflict is found.
        this.ecuIdError = null;

        List<ulong> ecuIdValues = new List<ulong>();
        int ecuIdCount = 0;
        foreach (var traceTrigger in this.m_traceTriggers)
        {
          if (traceTrigger.EcuId != null)
          {
            ecuIdCount++;

            // Stops at the first duplicate ECU ID, so the all-or-none rule below is not checked in
            // that case.
            if (ecuIdValues.Contains((ulong)traceTrigger.EcuId))
            {
              this.ecuIdError = this.SetString("Text.Trigger.TraceTrigger.EcuIdNotUnique", traceTrigger.EcuId);
              ServiceProxy.Logging.AddEntry(this.ecuIdError, LoggingLevel.Error);
              return;
            }
            ecuIdValues.Add((ulong)traceTrigger.EcuId);
          }
        }

        // Either every trace trigger has an ECU ID or none does. For example, 2 of 3 with an ID is
        // an error, while 0 of 3 is fine.
        if (ecuIdCount > 0 && ecuIdCount != this.m_traceTriggers.Count)
        {
          this.ecuIdError = this.SetString("Text.Trigger.TraceTrigger.EcuIdAllOrNone");
          ServiceProxy.Logging.AddEntry(this.ecuIdError, LoggingLevel.Error);
        }
      }

      private string SetString(string resourceId, params object[] args)
      {
        return String.Format(ServiceProxy.ResourceService.LoadString(resourceId), args);
      }

	  bool ITriggers.TraceTriggerByValue
	  {
		get { return this.traceTriggerByValue; }
		set { this.traceTriggerByValue = value; }
	  }

	  string ITriggers.EcuIdError
	  {
		get { return this.ecuIdError; }
	  }

	  bool ITriggers.Valid
	  {
        get { return String.IsNullOrEmpty(this.ecuIdError); }
	  }

	  #endregion Interface ITriggers.

	  #region Private methods.

	  /// <summary>
	  /// Calculates a unique id for a new timer trigger.
	  /// </summary>
	  /// <returns>The id.</returns>
	  private uint GetTimerTriggerID()
	  {
          // Next ID is the highest existing ID plus one, so gaps are not reused. For example, IDs
          // {1, 4} give 5, and an empty list gives 1.
          ulong maxId = 0;

        foreach (var timerTrigger in m_timerTriggers)
	    {
            if (timerTrigger.ID > maxId)
            {
                maxId = timerTrigger.ID;
            }
	    }

	     maxId++;

        return (uint)maxId;
	  }

      /// <summary>
      /// Calculates a unique id for a new trace trigger
      /// </summary>
      /// <returns>The id.</returns>
      private uint GetTraceTriggerID()
      {
          // Same rule as for timers: highest ID plus one, so an empty list gives 1.
          ulong maxId = 0;

        foreach (var traceTrigger in m_traceTriggers)
        {
          if (traceTrigger.ID > maxId)
          {
            maxId = traceTrigger.ID;
          }
        }

          maxId++;

          return (uint)maxId;
      }

	  /// <summary>
      /// Append timer trigger.
      /// </summary>
      /// <param name="ohiTimerCfg">The <see cref="TP_BLOBTIMER_CFG"/> element.</param>
      /// <param name="ohiTP_BLOBTIMER_CFGTIMER">The timer trigger element to append.</param>
      private static void AppendTimerTrigger(TP_BLOBTIMER_CFG ohiTimerCfg, TP_BLOBTIMER_CFGTIMER ohiTP_BLOBTIMER_CFGTIMER)
	  {
	    // The serialized arrays are fixed size, so appending copies into a new array that is one
	    // element longer.
	    if (ohiTimerCfg.TIMER == null || ohiTimerCfg.TIMER.Length == 0)
	    {
	        ohiTimerCfg.TIMER = new[] { ohiTP_BLOBTIMER_CFGTIMER };
            return;
	    }

	    // extend existing array by one element.

	    var extendedTimers =
              new TP_BLOBTIMER_CFGTIMER[ohiTimerCfg.TIMER.Length + 1];

	    ohiTimerCfg.TIMER.CopyTo(extendedTimers, 0);

	    extendedTimers[extendedTimers.Length - 1] = ohiTP_BLOBTIMER_CFGTIMER;

        ohiTimerCfg.TIMER = extendedTimers;
	  }

	  private void FillStimEvents(IModelData model)
	  { }

	  private void FillHardwareTrigger(IModelData modelData)
	  {
        var hardwareTrigger = modelData.VisualParameters.TriggerLayout.HardwareTrigger;

		if (!hardwareTrigger.IsAvailable)
			return;
		
		// The first restriction whose feature value matches any project configuration decides the
		// available IDs, and the method returns there. Only when none matches are lines 1 through
		// MaxLines added.
		if (hardwareTrigger.Restrictions.Count > 0)
		{
			foreach (var restriction in hardwareTrigger.Restrictions)
			{
				var condKey = restriction.ConstraintKey;
				var condVal = restriction.ConstraintValue;

				foreach (var configuration in m_projectData.Project.Configurations)
				{
					var fVal = configuration.GetFeatureValue(condKey);
					if (condVal.Equals(fVal))
					{
						var availableTriggerIds = this.GetAvailableHwTriggerIds(restriction);

						this.RemoveUnavailableHwTriggers(availableTriggerIds);

						this.AddMissingHwTriggers(availableTriggerIds);

						return;
					}
				}
			}
		}

        for (ushort i = 1; i <= hardwareTrigger.MaxLines; i++)
		{
            this.AddNewHardwareTrigger(i);
		}
	  }

	  private IHardwareTrigger AddNewHardwareTrigger(ulong id)
	  {
		// Create new hardware trigger.
        IHardwareTrigger hardwareTrigger = new HardwareTrigger((uint)id, this);
		hardwareTrigger.ModificationController.Parent = this;

		// Contains finds the new object only if HardwareTrigger defines equality by value.
		// Otherwise duplicates are avoided only through the caller's FindHardwareTrigger check.
		if (!m_hardwareTriggers.Contains(hardwareTrigger))
        {
          this.InsertHardwareTriggerSorted(hardwareTrigger);
        }

		return hardwareTrigger;
	  }

        /// <summary>
        /// insert hardware trigger sorted by the hw trigger id.
        /// </summary>
        /// <param name="hardwareTrigger">the hardware trigger object</param>
      private void InsertHardwareTriggerSorted(IHardwareTrigger hardwareTrigger)
      {
        // insert sorted
        for (int i = 0; i < this.m_hardwareTriggers.Count; i++)
        {
          IHardwareTrigger hardwareTrigger1 = this.m_hardwareTriggers[i];
          if (hardwareTrigger1.ID > hardwareTrigger.ID)
          {
            m_hardwareTriggers.Insert(i, hardwareTrigger);
            return;
          }
        }

        // append then
        m_hardwareTriggers.Add(hardwareTrigger);
      }

      private void AddMissingHwTriggers(List<ulong> availableTriggerIds)
      {
        foreach (ulong id in availableTriggerIds)
        {
          IHardwareTrigger existingTrigger = this.FindHardwareTrigger(id);
          if(existingTrigger == null)
          {
            this.AddNewHardwareTrigger(id);
          }
        }
      }

      private IHardwareTrigger FindHardwareTrigger(ulong triggerId)
      {
        foreach (var hardwareTrigger in m_hardwareTriggers)
        {
          if (hardwareTrigger.ID == triggerId)
          {
            return hardwareTrigger;
          }
        }
        return null;
      }

      private void RemoveUnavailableHwTriggers(List<ulong> availableTriggerIds)
      {
		// Removals are collected first because the list cannot change while it is being
		// enumerated.
		List<IHardwareTrigger> hwTriggersToRemove = new List<IHardwareTrigger>();	
		    foreach (var hardwareTrigger in m_hardwareTriggers)
		    {
			    if( !availableTriggerIds.Contains(hardwareTrigger.ID) )
				    hwTriggersToRemove.Add(hardwareTrigger);
            }

		    foreach (var hardwareTrigger in hwTriggersToRemove)
		    {
			    m_hardwareTriggers.Remove(hardwareTrigger);
            }
	  }

      private List<ulong> GetAvailableHwTriggerIds(IHardwareTriggerRestriction restriction)
      {
        var availableTriggerIds = new List<ulong>();

		foreach(var triggerNumber in restriction.AvailableTriggers.TriggerNumbers )
		{
			availableTriggerIds.Add(triggerNumber);
		}
        return availableTriggerIds;
      }

      private bool CheckMaximumAllowedTimerCount(IConfigRaster owner)
      {
          if(owner == null
              || owner.ConfigRasters == null
              || owner.ConfigRasters.ConfigData == null
              ||owner.ConfigRasters.ConfigData.Configuration == null
              ||owner.ConfigRasters.ConfigData.Configuration.ModelData == null
            )
          {
            return false;
          }

          var configRasters = owner.ConfigRasters;
          var configuration = configRasters.ConfigData.Configuration;
          var modelData = configuration.ModelData;

          if(modelData.VisualParameters == null
              || modelData.VisualParameters.TriggerLayout == null
              || modelData.VisualParameters.TriggerLayout.TimerTrigger == null 
            )
          {
              return false;
          }

          var timerTrigger = modelData.VisualParameters.TriggerLayout.TimerTrigger;

          if(timerTrigger.IsAvailable)
          {
              ushort maxAllowedTimerTriggers = timerTrigger.MaxLines;
              ushort timerTriggerCount = configRasters.GetTimerTriggerCount();
          }

          return true;
      }

      private bool CheckMaximumAllowedTraceCount(IConfigRaster owner)
      {
          if(owner == null
              || owner.ConfigRasters == null
              || owner.ConfigRasters.ConfigData == null
              ||owner.ConfigRasters.ConfigData.Configuration == null
              ||owner.ConfigRasters.ConfigData.Configuration.ModelData == null
            )
          {
            return false;
          }

          var configRasters = owner.ConfigRasters;
          var configuration = configRasters.ConfigData.Configuration;
          var modelData = configuration.ModelData;

          // When no rasters exist yet or the owner has no trigger, creation is allowed without
          // checking limits.
          if (owner.ConfigRasters.ConfigRaster.Count == 0
              || owner.Trigger == null)
          {
              return true;
          }

          if(modelData.VisualParameters == null
              || modelData.VisualParameters.TriggerLayout == null
              || modelData.VisualParameters.TriggerLayout.TraceTrigger == null
            )
          {
              return false;
          }

          var traceTrigger = modelData.VisualParameters.TriggerLayout.TraceTrigger;
          bool isAvailable = false;
          ushort maxLines = 0;
          string messageText = null;

          if (owner.Trigger.Triggers.TraceTriggerByValue)
          {
              isAvailable = modelData.VisualParameters.TriggerLayout.TraceTrigger.ByValue.IsAvailable;
              maxLines = modelData.VisualParameters.TriggerLayout.TraceTrigger.ByValue.MaxLines;
              messageText = String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TraceTrigger.ByValueCountExceeded"), maxLines);
          }
          else
          {
              isAvailable = modelData.VisualParameters.TriggerLayout.TraceTrigger.ByAddress.IsAvailable;
              maxLines = modelData.VisualParameters.TriggerLayout.TraceTrigger.ByAddress.MaxLines;
              messageText = String.Format(ServiceProxy.ResourceService.LoadString("Text.Trigger.TraceTrigger.ByAddressCountExceeded"), maxLines);
          }

          if (traceTrigger.IsAvailable && isAvailable)
          {
              ushort traceTriggerCount = configRasters.GetTraceTriggerCount();

              // Reaching the limit only logs an info message, and the method still returns true.
              if (maxLines == traceTriggerCount)
              {
                  ServiceProxy.Logging.AddEntry(messageText, LoggingLevel.Info);
                  return true;
              }
          }

          return true;
      }

	  #endregion Private methods.

	}
}
