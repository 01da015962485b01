using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FunctionLibrary;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class contains all information regarding trigger and trigger outs.
    /// </summary>
    public class ActiveTriggers : Modifiable, IActiveTriggers
    {
        #region Members

        private readonly IConfiguration _configuration;

        private int maxHwTriggerCount;

        private readonly List<IActiveHardwareTrigger> activeHwTriggers = new List<IActiveHardwareTrigger>();

        private string errorMessage;

        private IActiveHardwareTrigger dynamicHwTrigger;

        #endregion

        #region Construction and initialisation

        /// <summary>
        /// Constructs an instance of the IActiveTriggers.
        /// </summary>
        /// <param name="configuration">The configuration context; may be null.</param>
        /// <param name="parent">The parent Modifiable instance</param>
        public ActiveTriggers(IConfiguration configuration, IModifiable parent)
        {
            // The parent link is set before any trigger is created, so modifications raised by
            // triggers built below can reach the project.
            ModificationController.Parent = parent;
            ModificationController.Owner = this;
            _configuration = configuration;
            // The dynamic trigger is kept apart from the list, always has number 0, and is never
            // counted against MaxHwTriggerCount. GetHardwareTrigger(0) returns it.
            dynamicHwTrigger = new ActiveHardwareTrigger(this, 0, ETriggerType.Dynamic) { TriggerType = ETriggerType.Dynamic };
        }

        #endregion Construction and initialisation

        #region Public interface

        /// <summary>
        /// Maximum possible triggers
        /// </summary>
        public int MaxHwTriggerCount
        {
            // Plausibility and AddRemainingHardwareTriggers both read this limit, so it must be
            // set before either is called.
            get { return maxHwTriggerCount; }
            set { maxHwTriggerCount = value; }
        }

        /// <summary>
        /// Gets the dynamic hardware trigger.
        /// </summary>
        public IActiveHardwareTrigger DynamicHardwareTrigger
        {
            get { return dynamicHwTrigger; }
        }

        /// <summary>
        /// Gets a list with all hardware triggers.
        /// </summary>
        public IActiveHardwareTrigger[] HardwareTriggers
        {
            // Returns a copy, so callers cannot add or remove entries without going through the
            // methods that set the modification flag.
            get { return activeHwTriggers.ToArray(); }
        }

        /// <summary>
        /// Gets the trigger error message
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// Checks if the trigger configiration is plausable.
        /// This function internally sets the ErrorMessage property which reflects the error state.
        /// </summary>
        public void CheckPlausibility()
        {
            // at the beginning each trigger is plausible
            errorMessage = null;
            // Trigger messages are cleared first, so a trigger that became valid since the last
            // run shows no stale error.
            foreach (IActiveHardwareTrigger trigger in activeHwTriggers)
            {
                trigger.ErrorMessage = null;
            }

            // check if we have more a-priori defined hardware triggers than the hardware allows
            if (activeHwTriggers.Count > maxHwTriggerCount)
            {
                // When the count exceeds the limit, no per-trigger check runs and no trigger gets
                // its own message. Only the general message is set.
                SetError("Text.ActiveTriggers.TooManyTriggers", maxHwTriggerCount);
                return;
            }

            // check all triggers for valid (unique) triggernumbers
            var usedTriggerNumbers = new Dictionary<ulong, int>();
            // These two flags together detect a mix. For example, EcuIds 5, -1 and 7 set both
            // flags, which is reported after the loop.
            bool someEcuIdsDefined = false;
            bool noEcuIdsDefined = false;
            var usedEcuIds = new Dictionary<long, int>();

            // The index is stored with each number and EcuId, so a later duplicate can mark the
            // first occurrence with the same message.
            for (int i = 0; i < activeHwTriggers.Count; i++)
            {
                var trigger = activeHwTriggers[i];

                // trigger number must not be null
                if (trigger.Number == 0)
                {
                    // A zero-numbered trigger skips the uniqueness and EcuId checks, so it adds to
                    // neither EcuId flag.
                    SetError(trigger, "Text.ActiveTriggers.TriggerNumberIsZero");
                    continue;
                }

                // trigger numbers must be unique
                if (usedTriggerNumbers.ContainsKey(trigger.Number))
                {
                    SetError(trigger, "Text.ActiveTriggers.TriggerNumbersNotUnique", trigger.Number);
                    // Both triggers of a duplicate pair get the message. The later one skips the
                    // rest of the loop and is not entered in the dictionary.
                    activeHwTriggers[usedTriggerNumbers[trigger.Number]].ErrorMessage = trigger.ErrorMessage;
                    continue;
                }
                // From here on, a trigger number is known to be non-zero and not yet seen.
                usedTriggerNumbers.Add(trigger.Number, i);

                // trigger numbers must not be too high
                if (trigger.Number > (ulong)maxHwTriggerCount)
                {
                    // Numbers run from 1 to the maximum. With a limit of 4, number 4 passes and 5
                    // is flagged. The loop then continues, so an EcuId error can still overwrite
                    // this message.
                    SetError(trigger, "Text.ActiveTriggers.TriggerNumberTooHigh", maxHwTriggerCount);
                }

                // check EcuId availability
                if (trigger.EcuId != -1)
                {
                    someEcuIdsDefined = true;
                }
                else
                {
                    noEcuIdsDefined = true;
                }

                // ecu ids must be unique
                if (trigger.EcuId != -1)
                {
                    if (usedEcuIds.ContainsKey(trigger.EcuId))
                    {
                        SetError(trigger, "Text.ActiveTriggers.EcuIdsNotUnique", trigger.EcuId);
                        // Unlike a duplicate number, a duplicate EcuId does not skip the rest of
                        // the loop. It only flags both triggers.
                        activeHwTriggers[usedEcuIds[trigger.EcuId]].ErrorMessage = trigger.ErrorMessage;
                    }
                    else
                    {
                        usedEcuIds.Add(trigger.EcuId, i);
                    }
                }
            }

            // Either every counted trigger has an EcuId or none has. A mix is reported as a
            // general error.
            if (someEcuIdsDefined && noEcuIdsDefined)
            {
                SetError("Text.ActiveTriggers.OnlySomeEcuIdsDefined");
            }

            // When trace triggers use EcuIds, either through an offset or an explicit id, hardware
            // triggers must have them too. With no EcuIds on trace triggers but a
            // trigger-controlled raster present, hardware triggers must not have them. Both cases
            // share one message key.
            if (_configuration != null && (!string.IsNullOrEmpty(_configuration.ConfigData.Triggers.EcuIdOffset) || 
                _configuration.ConfigData.Triggers.TraceTrigger.Any(trigger => trigger.EcuId != null)))
            {
                // This holds when at least one trigger was counted and none of them had an EcuId.
                // An empty list sets neither flag and passes.
                if (noEcuIdsDefined && !someEcuIdsDefined)
                {
                    SetError("Text.ActiveTriggers.TraceAndHardwareTriggersMustHaveEcuIds");
                }
            }
            else if (_configuration != null && _configuration.ConfigData.ConfigRasters.ConfigRaster.Any(raster => raster.AcquisitionControlType == EAcquisitionControl.Trigger))
            {
                if (someEcuIdsDefined && !noEcuIdsDefined)
                {
                    SetError("Text.ActiveTriggers.TraceAndHardwareTriggersMustHaveEcuIds");
                }
            }

            // Each SetError overwrites the message, so only the last error found is logged.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                // log the error
                ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.ERROR);
            }
        }

        /// <summary>
        /// Adds a new hardware trigger to the list.
        /// </summary>
        public IActiveHardwareTrigger AddHardwareTrigger()
        {
            // The internal overloads leave the flag alone, so bulk additions can set it once.
            var result = AddHardwareTriggerInternal();
            ModificationController.Modified = true;
            return result;
        }

        /// <summary>
        /// Adds a new hardware trigger to the list without modifying the modification flag.
        /// </summary>
        /// <returns>The newly created trigger.</returns>
        private IActiveHardwareTrigger AddHardwareTriggerInternal()
        {
            return AddHardwareTriggerInternal(0);
        }

        /// <summary>
        /// Adds a new hardware trigger to the list without modifying the modification flag.
        /// </summary>
        /// <param name="number">The trigger number to set.</param>
        /// <returns>The newly created trigger.</returns>
        private IActiveHardwareTrigger AddHardwareTriggerInternal(ulong number)
        {
            // A number of 0 creates a trigger that CheckPlausibility will flag until the user
            // assigns a number.
            var result = new ActiveHardwareTrigger(this, number);
            activeHwTriggers.Add(result);
            return result;
        }

        /// <summary>
        /// Adds all hardware triggers till the maximum number is reached.
        /// Can only be called if there are no invalid configuration data.
        /// </summary>        
        /// <exception cref="System.ApplicationException">Thrown if errorMessage is not null.</exception>
        public void AddRemainingHardwareTriggers()
        {
            // Filling gaps needs unique, valid numbers, so it is refused after a failed
            // plausibility check. Any non-null message blocks it, including the result of a check
            // that has not been rerun.
            if (errorMessage != null)
            {
                throw new ApplicationException(ServiceProxy.ResourceService.LoadString("Text.ActiveTriggers.FunctionNotAvailableAsInvalid"));
            }

            // find the used trigger numbers
            var usedTriggerNumbers = new List<ulong>();
            foreach (IActiveHardwareTrigger trigger in activeHwTriggers)
            {
                usedTriggerNumbers.Add(trigger.Number);
            }

            // add all missing triggers
            bool triggersAdded = false;
            // Only gaps are filled. For example, with a limit of 4 and numbers 1 and 3 used,
            // triggers 2 and 4 are added.
            for (int i = 1; i <= maxHwTriggerCount; i++)
            {
                var number = (ulong)i;
                if (!usedTriggerNumbers.Contains(number))
                {
                    var trigger = AddHardwareTriggerInternal(number);
                    triggersAdded = true;
                }
            }

            // set the modification flag for the list
            if (triggersAdded)
            {
                ModificationController.Modified = true;
            }
        }

        /// <summary>
        /// Removes a hardware trigger from the list.
        /// </summary>
        /// <param name="trigger">The trigger to remove.</param>
        /// <exception cref="System.ApplicationException">
        /// Thrown if the trigger object is still connected to hardware raster.
        /// </exception>
        public bool RemoveHardwareTrigger(IActiveHardwareTrigger trigger)
        {
            // A trigger still referenced by a raster cannot be removed. The exception lists every
            // owning raster and takes the configuration name from the first one.
            var owningRasters = trigger.OwningRasters;
            if (owningRasters != null && owningRasters.Length > 0)
            {
                StringBuilder rasterNames = new StringBuilder();
                for (int i = 0; i < owningRasters.Length; i++)
                {
                    rasterNames.Append(owningRasters[i].ProjectRaster.Name);
                    if (i < owningRasters.Length - 1)
                    {
                        rasterNames.Append(", ");
                    }
                }
                throw new ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString("Text.ActiveTriggers.TriggerStillHasOwners"), trigger.Number.ToString(), rasterNames.ToString(), owningRasters[0].ConfigRasters.ConfigData.Configuration.Identifier));
            }

            // remove the trigger from the list
            bool result = activeHwTriggers.Remove(trigger);
            // The flag is set only if the trigger was actually in the list. Removing an unknown
            // trigger returns false and leaves the flag unchanged.
            if (result)
            {
                ModificationController.Modified = true;
            }
            return result;
        }

        /// <summary>
        /// Returns a hardware trigger with a specific number.
        /// </summary>
        /// <param name="triggerNumber">The trigger number of the hardware trigger to returen</param>
        /// <returns>The trigger if it exists. <code>null</code> otherwise.</returns>
        public IActiveHardwareTrigger GetHardwareTrigger(ulong triggerNumber)
        {
            // Number 0 maps to the dynamic trigger, never to a zero-numbered entry in the list.
            if (triggerNumber == 0)
            {
                return dynamicHwTrigger;
            }
            foreach (IActiveHardwareTrigger trigger in activeHwTriggers)
            {
                if (trigger.Number == triggerNumber)
                {
                    return trigger;
                }
            }
            return null;
        }

        #endregion

        #region Populate / Extract data model
        
        /// <summary>
        /// Takes the A2lModifictations extracts and adds the relevant information to the configuration.
        /// </summary>
        /// <param name="ohiData">Object containing modifications extracted from a2l file.</param>
        /// <param name="deviceId">The trigger ids which is used by the active trigger.</param>
        public void Populate(ETK_XETK_DATA ohiData, UInt64 deviceId)
        {
            // The list is rebuilt from the data model each time, so earlier user edits are
            // discarded. The modification flag is not set.
            activeHwTriggers.Clear();
            // process TP_BLOB keyword if it is availible
            if ((ohiData.TP_BLOB != null) && (ohiData.TP_BLOB.TRIGGER_CFG != null))
            {
                // iterate over all TRIGGER_CFG keyword to find the correct entries
                foreach(var triggerCfgEntry in ohiData.TP_BLOB.TRIGGER_CFG)
                {
                    // Check if this keyword would be generated
                    if ((triggerCfgEntry.ETK_XETK_REF == null) ||
                        (triggerCfgEntry.ETK_XETK_REF.Contains(deviceId)))
                    {
                        if (triggerCfgEntry.TRIGGER != null)
                        {
                            // iterate over all trigger keywords of the current entry and add them
                            foreach (var triggerEntry in triggerCfgEntry.TRIGGER)
                            {
                                IActiveHardwareTrigger newTrigger = new ActiveHardwareTrigger(this);
                                // The new trigger is populated before the duplicate check, but it
                                // is only added when no trigger with the same type, number and
                                // EcuId exists. Without an ECU_ID the EcuId is not compared.
                                newTrigger.Populate(triggerEntry);
                                // search if not alreay exists
                                IActiveHardwareTrigger hardwareTrigger = activeHwTriggers.Find((x) => (((triggerEntry.ECU_ID == null) || (x.EcuId == (long)triggerEntry.ECU_ID.ECU_ID_VALUE)) && ((int)x.TriggerType == (int)triggerEntry.TRIGGER_TYPE) && (x.Number == triggerEntry.TRIGGER_NUMBER)));
                                if (hardwareTrigger == null)
                                {
                                    activeHwTriggers.Add(newTrigger);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extracts object data into the XML-based A2L data structure. It then can be exported.
        /// </summary>
        /// <param name="ohiData">The object to serialise.</param>
        /// <param name="deviceId">The device id used by the trigger</param>
        public void ExtractData(ETK_XETK_DATA ohiData, int deviceId)
        {
            // Entries already written for other devices are kept. This device either joins an
            // identical entry or appends its own.
            var triggerCfgList = new System.Collections.ArrayList();

            // if set add the existing entries to the list first
            if (ohiData.TP_BLOB.TRIGGER_CFG != null)
                triggerCfgList.AddRange(ohiData.TP_BLOB.TRIGGER_CFG);

            // create new TRIGGER_CFG keyword
            var triggerCfgData = new TP_BLOBTRIGGER_CFG();
            // The new entry references only this device. It is discarded if an identical entry is
            // found below.
            triggerCfgData.ETK_XETK_REF = new ulong[1] { (ulong)deviceId };
            // create trigger keywords of size of the active trigger
            triggerCfgData.TRIGGER = new TP_BLOBTRIGGER_CFGTRIGGER[activeHwTriggers.Count];
            // sort the active hw triggers based on ecu id, type, number
            List<IActiveHardwareTrigger> sortedActiveHardwareTriggers = new List<IActiveHardwareTrigger>(activeHwTriggers);
            sortedActiveHardwareTriggers.Sort();
            // populate all trigger keywords
            for (int activeTriggerIndex = 0; activeTriggerIndex < activeHwTriggers.Count; activeTriggerIndex++)
            {
                var trigger = activeHwTriggers[activeTriggerIndex];
                triggerCfgData.TRIGGER[activeTriggerIndex] = new TP_BLOBTRIGGER_CFGTRIGGER();
                trigger.ExtractData(triggerCfgData.TRIGGER[activeTriggerIndex]);
            }

            // search if such a TRIGGER_CFG already not exists
            TP_BLOBTRIGGER_CFG foundTriggerCfgData = null;
            bool triggerCfgFound = false;
            // Two entries count as identical only if they have the same number of triggers and
            // match position by position in type, EcuId presence, EcuId value and number. Order
            // therefore matters.
            foreach (var triggerCfgEntry in triggerCfgList)
            {
                // the same amount of trigger keywords must be availible
                if (((TP_BLOBTRIGGER_CFG)triggerCfgEntry).TRIGGER.Length == triggerCfgData.TRIGGER.Length)
                {
                    // compare all the keywords
                    bool triggerKeywordIdentical = true;
                    for (uint triggerIndex = 0; triggerIndex < triggerCfgData.TRIGGER.Length; triggerIndex++)
                    {
                        if (triggerCfgData.TRIGGER[triggerIndex].TRIGGER_TYPE != ((TP_BLOBTRIGGER_CFG)triggerCfgEntry).TRIGGER[triggerIndex].TRIGGER_TYPE)
                        {
                            triggerKeywordIdentical = false;
                            break;
                        }
                        // one of the triggers needs to have ecu id defined (XOR)
                        if (((TP_BLOBTRIGGER_CFG)triggerCfgEntry).TRIGGER[triggerIndex].ECU_ID == null ^ triggerCfgData.TRIGGER[triggerIndex].ECU_ID == null)
                        {
                            triggerKeywordIdentical = false;
                            break;
                        }
                        // both default triggers or both ecu triggers then do the same test again
                        if (triggerCfgData.TRIGGER[triggerIndex].ECU_ID != null &&
                            triggerCfgData.TRIGGER[triggerIndex].ECU_ID.ECU_ID_VALUE != ((TP_BLOBTRIGGER_CFG)triggerCfgEntry).TRIGGER[triggerIndex].ECU_ID.ECU_ID_VALUE)
                        {
                            triggerKeywordIdentical = false;
                            break;
                        }
                        if (triggerCfgData.TRIGGER[triggerIndex].TRIGGER_NUMBER != ((TP_BLOBTRIGGER_CFG)triggerCfgEntry).TRIGGER[triggerIndex].TRIGGER_NUMBER)
                        {
                            triggerKeywordIdentical = false;
                            break;
                        }
                    }
                    if (triggerKeywordIdentical)
                    {
                        triggerCfgFound = true;
                        foundTriggerCfgData = (TP_BLOBTRIGGER_CFG)triggerCfgEntry;
                        break;
                    }
                }
            }

            // add a new TRIGGER_CFG keyword if no identical one exists yet
            if (!triggerCfgFound)
            {
                // The array is replaced rather than extended, because TRIGGER_CFG is a fixed-size
                // array.
                triggerCfgList.Add(triggerCfgData);
                ohiData.TP_BLOB.TRIGGER_CFG = (TP_BLOBTRIGGER_CFG[])triggerCfgList.ToArray(typeof(TP_BLOBTRIGGER_CFG));
            }
            else
            {
                // add the device id as reference to the existing entry
                var deviceList = new System.Collections.ArrayList();
                // The device is added to the existing entry's references, so several devices share
                // one identical trigger configuration.
                deviceList.AddRange(foundTriggerCfgData.ETK_XETK_REF);
                deviceList.Add((ulong)deviceId);
                foundTriggerCfgData.ETK_XETK_REF = (ulong[])deviceList.ToArray(typeof(ulong));
            }
        }

        #endregion

        #region Interface to select used triggers

        /// <summary>
        /// Makes sure that all trigger settings are present that are used by the provided triggers object.
        /// It adds not hardware trigger settings are added. Nothing is removed.
        /// </summary>
        /// <param name="triggers">An object containing the currently selected triggers.</param>
        public void ApplyUsedTriggers(ITriggers triggers)
        {
            bool changed = false;
            foreach(IHardwareTrigger trigger in triggers.HardwareTrigger)
            {
                // Triggers without an owner are supplied elsewhere. Adding them here would create
                // a zero-numbered entry and the TriggerNumberIsZero error.
                if (!trigger.HasOwner)
                {
                    continue;             // this is a Hardware trigger, which will be provided by DeviceManager - 
                }                         // in such a case (avoid "Text.ActiveTriggers.TriggerNumberIsZero" error) 

                // Existing settings are left as they are. Only unknown numbers are added, using
                // the owner's trigger type.
                IActiveHardwareTrigger hardwareTrigger = this.GetHardwareTrigger(trigger.ID);
                if (hardwareTrigger == null)
                {
                    hardwareTrigger = new ActiveHardwareTrigger(this, trigger.ID, trigger.Owner.TriggerType);
                    activeHwTriggers.Add(hardwareTrigger);
                    changed = true;
                }
            }
            if (changed)
            {
                // Plausibility and the flag are updated only when something was added, so an
                // unchanged selection leaves existing messages as they are.
                CheckPlausibility();
                ModificationController.Modified = true;
            }
        }

        #endregion

        #region Error handling

        /// <summary>
        /// Sets a general error.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="args">Arguments for string.Format.</param>
        private void SetError(string key, params object[] args)
        {
            SetErrorInternal(string.Format(ServiceProxy.ResourceService.LoadString(key), args));
        }

        /// <summary>
        /// Sets a trigger error.
        /// </summary>
        /// <param name="trigger">The trigger with the error.</param>
        /// <param name="key">Resource key.</param>
        /// <param name="args">Arguments for string.Format.</param>
        private void SetError(IActiveHardwareTrigger trigger, string key, params object[] args)
        {
            // The trigger message and the general message hold the same text.
            trigger.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString(key), args);
            SetErrorInternal(trigger.ErrorMessage);
        }

        /// <summary>
        /// Sets a general error.
        /// </summary>
        /// <param name="text">Error text.</param>
        private void SetErrorInternal(string text)
        {
            errorMessage = text;
        }

        #endregion

    }
}
