/*
 * Keeps the trace windows of one configuration in a list and checks them for plausibility:
 * alignment, minimum size, placement in serial-accessed memory segments, collisions with each
 * other, and trace feature values and their restrictions. Populate rebuilds the list from imported
 * ETK/XETK data for one device, while CreateNewTraceWindow, Remove and RemoveAt change it one
 * window at a time and bracket the change in BeginModification and EndModification on the shared
 * modification controller. Each window's Status is set by PlausibilityCheck, and the overall
 * result is kept in the valid field. UpdateMemorySegmentAssigment keeps the window's
 * ConfigMemorySegment and that segment's TraceWindows list pointing at each other. Adding the
 * first window or removing the last one switches the project's IsTrace2Ram flag when the model's
 * trace type is Circular.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FunctionLibrary;
using System.Xml.Linq;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    public class TraceWindows : ITraceWindows
    {
        #region Member vars

        /// <summary>
        /// Created in the constructor with this collection as Owner and the configuration as
        /// Parent, and exposed through ModificationController.
        /// </summary>
        private IModificationController modificationController;
        private ConfigData configData;
        /// <summary>
        /// Backing list for every collection member; its order is the order of the checks and of
        /// the address lookups.
        /// </summary>
        private List<ITraceWindow> traceWindows = new List<ITraceWindow>();
        private bool plausiCheckEnabled = true;
        /// <summary>
        /// Result of the last PlausibilityCheck run; it stays true until a run finds a problem.
        /// </summary>
        private bool valid = true;

        #endregion

        #region Constructor

        public TraceWindows(ConfigData configData)
        {
            this.configData = configData;

            // Each collection gets its own controller, linked to the configuration that owns the
            // ConfigData.
            modificationController = new ModificationController();
            modificationController.Owner = this;
            modificationController.Parent = configData.Configuration;
        }

        #endregion

        #region API IModifiable

        public IModificationController ModificationController
        {
            get { return modificationController; }
        }

        #endregion

        #region API ITraceWindows

        public bool PlausibilityCheckEnabled
        {
            set { plausiCheckEnabled = value; }
        }

        /// <summary>
        /// Reorders the backing list in place, which changes which window GetMatchingTraceWindow
        /// returns first and in which order collisions are examined.
        /// </summary>
        public void Sort(IComparer<ITraceWindow> comparer)
        {
            traceWindows.Sort(comparer);
        }

        public bool Valid
        {
            get { return valid; }
        }

        public IConfigData ConfigData
        {
            get { return configData; }
        }

        // Function: PlausibilityCheck
        //
        // Purpose: Plausibility check: check consistency of all traces window wrt. location in associated ConfiguredSegments (if assigned),
        //          wrt. low level parameters and wrt. consistency of all trace windows with each other
        //
        // Results: valid            (out) indicates whether checked TraceWindows were valid
        //
        public void PlausibilityCheck()
        {
            // When the global suppressor is off, nothing runs: Valid and every window Status keep
            // their values from the last run.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            // Valid is reset before the Supported test, so on a model without trace window support
            // the check returns with Valid true and leaves the statuses untouched.
            valid = true;

            // get some global variables only once
            IConfiguration config = configData.Configuration;
            IModelData md = config.ModelData;

            // check whether trace windows are supported
            if (!md.VisualParameters.MemoryLayout.TraceWindows.Supported)
            {
                return;
            }

            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }
            // Logging inside this block runs under the Config category scope, which is disposed
            // when the block ends, including on the early return.
            using (new CategoryManager(Categories.Config))
            {
                // Every exit below BeginModification goes through a matching EndModification, the
                // early collision return included.
                this.ModificationController.BeginModification();

                // first reset all states
                foreach (ITraceWindow traceWindow in traceWindows)
                {
                    // ProtectionAreaCollision is kept so that the second loop can detect it; every
                    // other status is reset to NoError so that only this run's findings remain.
                    if (traceWindow.Status != MemorySegmentStatus.ProtectionAreaCollision)
                    {
                        traceWindow.Status = MemorySegmentStatus.NoError;
                    }
                }

                // check for inconsistencies
                foreach (ITraceWindow traceWindow in traceWindows)
                {
                    // if a collision between trace windows was found show an error message for the corresponding windows and stop checking
                    if (traceWindow.Status == MemorySegmentStatus.ProtectionAreaCollision)
                    {
                        // Logs one error per window marked ProtectionAreaCollision, not only for
                        // this window, then marks every other window ErrorUnknown and ends the run
                        // with Valid false.
                        SetInconsistentErrorMessage();
                        SetStatesToUnknown(traceWindow);
                        valid = false;
                        this.ModificationController.EndModification();
                        return;
                    }

                    /////////////////////////////////////////////////////////////
                    // check whether traceWindow is correctly assigned

                    if (traceWindow.ConfigMemorySegment == null)
                    {
                        // Trace window on an illegal address
                        // (for example in PVA, which was filtered out in
                        //  import process)
                        traceWindow.Status = MemorySegmentStatus.Unasigned;
                        // An unassigned window skips the location and serial-access checks, which
                        // need a segment, but still gets the alignment and size checks.
                        valid = false;
                    }
                    else
                    {
                        // traceWindow ok, check whether it's inside the corresponding memory segment
                        if (!traceWindow.CheckLocationAgainstMemorySegment(traceWindow.ConfigMemorySegment.ProjectMemorySegment))
                        {
                            // A misplaced window is only logged here and its Status is not
                            // changed, unlike the other failed checks.
                            valid = false;
                            ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.InvalidLocated", LoggingLevel.Error,
                                                                traceWindow.StartAddress.ToString("X"), traceWindow.Size.ToString("X"),
                                                                traceWindow.ConfigMemorySegment.ProjectMemorySegment.Name.ToString());
                        }

                        // non-serial-accessed Segments can't contain trace windows
                        if (!IsSerialAccessed(traceWindow))
                        {
                            // A later alignment or size failure on the same window overwrites this
                            // status, so the last failing check decides the Status that is shown.
                            traceWindow.Status = MemorySegmentStatus.NonSerialAccessed;
                            valid = false;
                        }
                    }

                    /////////////////////////////////////////////////////////////
                    // check alignment and minimum size

                    uint alignment = md.VisualParameters.MemoryLayout.TraceWindows.Alignment;
                    // Alignment and MinimumSize come from the model on every iteration, and the
                    // values are the same for all windows.
                    uint minSize = md.VisualParameters.MemoryLayout.TraceWindows.MinimumSize;

                    // Alignment must be non-zero, because uint modulo by zero throws
                    // DivideByZeroException. Example: StartAddress 0x1004 with alignment 0x10
                    // leaves remainder 4, giving AlignmentMismatch.
                    if ((traceWindow.StartAddress % alignment) != 0)
                    {
                        traceWindow.Status = MemorySegmentStatus.AlignmentMismatch;
                        valid = false;
                    }

                    // Example: a window of size 0x80 with MinimumSize 0x100 gets SizeTooSmall,
                    // which also replaces an AlignmentMismatch set just above.
                    if (traceWindow.Size < minSize)
                    {
                        traceWindow.Status = MemorySegmentStatus.SizeTooSmall;
                        valid = false;
                        ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.SizeTooSmall", LoggingLevel.Error,
                                                             traceWindow.StartAddress.ToString("X"));
                    }
                }

                // Check for collisions between one-address-trace and multi-address-trace
                for (int i = 0; i < traceWindows.Count - 1; i++)
                {
                    // Visits each unordered pair exactly once: with 4 windows, i runs 0 to 2 and j
                    // starts at i+1, giving 6 pairs.
                    ITraceWindow traceWindow1 = traceWindows[i];
                    for (int j = i + 1; j < traceWindows.Count; j++)
                    {
                        ITraceWindow traceWindow2 = traceWindows[j];
                        // Only pairs whose GetRelativeOrder is zero are compared by their feature
                        // lists; all other pairs are never marked as colliding.
                        if (traceWindow1.GetRelativeOrder(traceWindow2) == 0)
                        {
                            // if features are equal, create collision
                            bool equal = traceWindow1.TraceFeatures.Count == traceWindow2.TraceFeatures.Count;

                            // Feature lists of different length always compare as different,
                            // so equal is false and such pairs are not marked as collisions.
                            if (traceWindow1.TraceFeatures.Count == traceWindow2.TraceFeatures.Count)
                            {
                                foreach (KeyValuePair<string, string> pair in traceWindow1.TraceFeatures)
                                {
                                    // Looks up every key of the first window in the second one;
                                    // the first mismatching value stops the comparison.
                                    if (!pair.Value.Equals(traceWindow2.GetTraceFeature(pair.Key)))
                                    {
                                        equal = false;
                                        break;
                                    }
                                }
                            }

                            if (equal)
                            {
                                // Both windows of the pair are marked, and a window in several
                                // colliding pairs keeps Collision.
                                traceWindow1.Status = MemorySegmentStatus.Collision;
                                traceWindow2.Status = MemorySegmentStatus.Collision;
                                valid = false;
                            }
                        }
                    }
                }


                /////////////////////////////////////////////////////////////
                // check trace features

                // only check trace features, when no collision is occurred.
                if (valid)
                {
                    // The feature check runs only if every check above passed, so a window with a
                    // feature error on a bad layout is not reported until the layout is fixed.
                    foreach (ITraceWindow window in traceWindows)
                    {
                        foreach (string key in window.TraceFeatures.Keys)
                        {
                            string value = window.TraceFeatures[key];

                            // check whether feature list contains current key
                            ITraceConfigFeature feature = md.VisualParameters.MemoryLayout.TraceWindows.connfigFeatureByKey(key);
                            if (feature == null)
                            {
                                ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.InvalidFeatureKey", LoggingLevel.Error,
                                                                   key, window.StartAddress.ToString("X"));
                                window.Status = MemorySegmentStatus.TraceFeatureIncompatible;
                                valid = false;
                            }
                            else
                            {
                                // check whether value is part of non-default feature values list
                                string[] values = value.Split(new char[] { ',' });
                                foreach (string valueStr in values)
                                {
                                    string valueStrTrimmed = valueStr.Trim();
                                    // Entries equal to the feature's default value need no lookup
                                    // and have no restrictions.
                                    if (valueStrTrimmed != feature.DefaultValue)
                                    {
                                        ITraceConfigValue vvalue = feature.valueByKey(valueStrTrimmed);
                                        if (vvalue != null)
                                        {
                                            // check restrictions for feature values
                                            if (vvalue.ConfigFeatureRestrictions != null)
                                            {
                                                // Each restriction maps a feature ID to the values
                                                // it may have when this value is chosen; the
                                                // referenced configuration feature's current Value
                                                // must be one of them.
                                                foreach (string featureId in vvalue.ConfigFeatureRestrictions.Keys)
                                                {
                                                    List<string> revValues = vvalue.ConfigFeatureRestrictions[featureId];

                                                    IConfigFeature referencedFeature = ConfigData.ConfigFeatures.GetConfigFeature(featureId);
                                                    if (!revValues.Contains(referencedFeature.Value))
                                                    {
                                                        window.Status = MemorySegmentStatus.TraceFeatureIncompatible;
                                                        valid = false;

                                                        string featureText = ServiceProxy.ResourceService.LoadString(feature.Name);
                                                        string valueText = ServiceProxy.ResourceService.LoadString(vvalue.Name);
                                                        ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.FeatureRestricted", LoggingLevel.Error,
                                                                                              valueText, featureText, referencedFeature.Key, window.StartAddress.ToString("X"));
                                                        // Only the first broken restriction of a value is
                                                        // logged; the remaining restrictions of that value
                                                        // are skipped.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // set value to default. Don't do plausicheck, which ends in a loop...
                                            window.SetTraceFeature(key, feature.DefaultValue, false);
                                            // An entry that is unknown to the feature does not
                                            // make the window invalid: the whole feature is reset
                                            // to its default and only a warning is logged.
                                            string featureText = ServiceProxy.ResourceService.LoadString(feature.Name);
                                            ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.ValueToDefault", LoggingLevel.Warning,
                                                           valueStrTrimmed, featureText, window.StartAddress.ToString("X"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Closes the modification that was opened before the status reset.
                this.ModificationController.EndModification();
            }
        }

        public void Populate(ETK_XETK_DATA ohiData, ulong deviceId)
        {
            // A null input or a null segment list leaves the current windows as they are;
            // otherwise the list is cleared and rebuilt.
            if ((ohiData == null) || (ohiData.MEMORY_SEGMENTS == null))
            {
                return;
            }

            traceWindows.Clear();

            foreach (MEMORY_SEGMENT memorySegment in ohiData.MEMORY_SEGMENTS)
            {
                if ((memorySegment.IF_DATA_ETK_XETK != null) && (memorySegment.IF_DATA_ETK_XETK.TRACE_WINDOW != null))
                {
                    foreach (TRACE_WINDOW ohiTraceWindow in memorySegment.IF_DATA_ETK_XETK.TRACE_WINDOW)
                    {
                        // A window without an ETK_XETK_REF list applies to every device; otherwise
                        // it is taken only if the list contains deviceId.
                        if ((ohiTraceWindow.ETK_XETK_REF == null) || (ohiTraceWindow.ETK_XETK_REF.Contains(deviceId)))
                        {
                            // Created without a plausibility check and without setting Modified,
                            // so an import is not recorded as a user edit; the IsTrace2Ram rule
                            // for the first window still applies.
                            TraceWindow traceWindow = CreateNewTraceWindow(false);
                            traceWindow.Populate(ohiTraceWindow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list on every call. A window matches only if the segment covers its start
        /// address, and a window that starts before the segment is left out.
        /// </summary>
        public IList<ITraceWindow> GetMatchingTraceWindows(IConfigMemorySegment segment)
        {
            var result = new List<ITraceWindow>();

            foreach (ITraceWindow traceWindow in traceWindows)
            {
                if (segment.CoversRange(traceWindow.StartAddress, 1, false))
                {
                    result.Add(traceWindow);
                }
            }

            return result;
        }

        #endregion

        #region Utility functions

        private bool IsSerialAccessed(ITraceWindow window)
        {
            // The window must already be assigned to a segment; the caller only comes here when
            // ConfigMemorySegment is not null.
            IProjectMemorySegment projSegment = window.ConfigMemorySegment.ProjectMemorySegment;

            // The same project segment is looked up in every configuration of the project; one
            // corresponding segment with non-Serial access is enough to return false.
            foreach (IConfiguration config in configData.ProjectData.Project.Configurations)
            {
                IConfigMemorySegment cfgSegment = config.ConfigData.ConfigMemorySegments.GetCorrespondingMemorySegment(projSegment);
                // Configurations without a corresponding segment are skipped, so a segment found
                // in none of them counts as serial-accessed.
                if ((cfgSegment != null) && (cfgSegment.Access != MemorySegmentAccess.Serial))
                {
                    return false;
                }
            }

            return true;
        }

        private string GetTraceFeatureValue(ITraceWindow window, string feature)
        {
            foreach (KeyValuePair<string, string> pair in window.TraceFeatures)
            {
                if (pair.Key.Equals(feature))
                {
                    return pair.Value;
                }
            }

            return null;
        }

        #endregion
        #region Circular trace

        /// <summary>
        /// Returns the first window in list order that contains the address, or null when none
        /// does.
        /// </summary>
        public ITraceWindow GetMatchingTraceWindow(UInt64 address)
        {
            foreach (ITraceWindow window in traceWindows)
            {
                if (window.ContainsAddress(address))
                {
                    return window;
                }
            }
            return null;
        }

        public void UpdateMemorySegmentAssigment(ITraceWindow traceWindow)
        {
            // The containing segment is looked up by PhysicalAddress, not by StartAddress.
            UInt64 address = traceWindow.PhysicalAddress;

            IConfigMemorySegment configMemorySegment = null;
            configMemorySegment = configData.ConfigMemorySegments.FindContainingSegment(address, 0, true);


            // When no segment contains the address, the window keeps its old assignment and stays
            // in the old segment's list.
            if (configMemorySegment != null)
            {
                IConfigMemorySegment oldConfigMemorySegment = traceWindow.ConfigMemorySegment;

                // When the segment changes, the window leaves the old segment's TraceWindows list
                // and joins the new one, so both sides of the link stay consistent.
                if (configMemorySegment != oldConfigMemorySegment)
                {
                    if (oldConfigMemorySegment != null)
                    {
                        oldConfigMemorySegment.TraceWindows.Remove(traceWindow);
                    }
                    traceWindow.ConfigMemorySegment = configMemorySegment;
                    if (configMemorySegment != null)
                    {
                        configMemorySegment.TraceWindows.Add(traceWindow);
                    }
                }
            }
        }
        #endregion
        #region Utility

        /// <summary>
        /// Reassigns every window in list order, for example after the segments have changed.
        /// </summary>
        public void UpdateMemorySegmentAssignments()
        {
            foreach (ITraceWindow tw in traceWindows)
            {
                UpdateMemorySegmentAssigment(tw);
            }
        }

        // Function: SetStatesToUnknown
        //
        // Purpose:  Set states of all trace windows except specified window to unknown.
        //
        // Results: none
        //
        private void SetStatesToUnknown(ITraceWindow window)
        {
            foreach (ITraceWindow traceWindow in traceWindows)
            {
                // Compares references, so the window passed in keeps its status and all others
                // become ErrorUnknown.
                if (traceWindow != window)
                {
                    traceWindow.Status = MemorySegmentStatus.ErrorUnknown;
                }
            }
        }

        // Function: SetInconsistentErrorMessage
        //
        // Purpose:  Log error messages for inconsistent trace windows
        //
        // Results: none
        //
        private void SetInconsistentErrorMessage()
        {
            foreach (ITraceWindow traceWindow in traceWindows)
            {
                // Logs each window in ProtectionAreaCollision with its start address in hex.
                if (traceWindow.Status == MemorySegmentStatus.ProtectionAreaCollision)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.TraceWindow.TraceWindowInconsistentError", LoggingLevel.Error,
                                                          traceWindow.StartAddress.ToString("X"));
                }
            }
        }

        #endregion

        #region IList<ITraceWindow> Members

        /// <summary>
        /// The public path adds the window, runs a full plausibility check and then marks the
        /// collection as modified.
        /// </summary>
        public ITraceWindow CreateNewTraceWindow()
        {
            TraceWindow newTraceWindow = CreateNewTraceWindow(true);
            if (newTraceWindow != null)
            {
                modificationController.Modified = true;
            }
            return newTraceWindow;
        }

        private TraceWindow CreateNewTraceWindow(bool doPlausiCheck)
        {
            modificationController.BeginModification();

            // The new window is added to the list before the check, so the check already includes
            // it.
            TraceWindow traceWindow = new TraceWindow(this,configData.Configuration);
            traceWindows.Add(traceWindow);

            if(doPlausiCheck)
            {
                PlausibilityCheck();
            }
            modificationController.EndModification();

            // insert parameter setting to true (search model for 'trace2ram' parameter for setting)
            if (traceWindows.Count==1
                && configData.Configuration.ModelData.VisualParameters.MemoryLayout.TraceWindows.TraceType == TraceType.Circular)
            {
                configData.ProjectData.Project.IsTrace2Ram = true;
            }


            return traceWindow;
        }

        public IProjectData ProjectData
        {
            get { return configData.ProjectData; }
        }
        #endregion

        #region ICollection<ITraceWindow> Members

        public void Add(ITraceWindow item)
        {

        }

        public void Clear()
        {
            traceWindows.Clear();
        }

        public bool Contains(ITraceWindow item)
        {
            return traceWindows.Contains(item);
        }

        public void CopyTo(ITraceWindow[] array, int arrayIndex)
        {
            traceWindows.CopyTo(array, arrayIndex);
        }
        public int Count
        {
            get { return traceWindows.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Disconnects the window from the list and from its segment, sets Modified, and checks the
        /// remaining windows again.
        /// </summary>
        public bool Remove(ITraceWindow item)
        {
            modificationController.BeginModification();

            // remove trace window from meory segment's trace window list
            IConfigMemorySegment segment = item.ConfigMemorySegment;

            // The segment is read before the removal, because the window's own ConfigMemorySegment
            // is not cleared here.
            bool result = traceWindows.Remove(item);

            if (result)
            {

                if (segment != null)
                {
                    // From here on the result reflects the removal from the segment's list, after
                    // the removal from the collection succeeded.
                    result = segment.TraceWindows.Remove(item);
                }

                this.ModificationController.Modified = true;

                // do plausibility check after trace window remove
                PlausibilityCheck();


            }
            modificationController.EndModification();


            // insert parameter setting to false
            if (traceWindows.Count == 0
                && configData.Configuration.ModelData.VisualParameters.MemoryLayout.TraceWindows.TraceType == TraceType.Circular)
            {
                configData.ProjectData.Project.IsTrace2Ram = false;
            }

            return result;
        }

        #endregion

        #region IEnumerable<ITraceWindow> Members

        public IEnumerator<ITraceWindow> GetEnumerator()
        {
            return traceWindows.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return traceWindows.GetEnumerator();
        }

        #endregion

        #region IList<ITraceWindow> Members

        public int IndexOf(ITraceWindow item)
        {
            return traceWindows.IndexOf(item);
        }

        public void Insert(int index, ITraceWindow item)
        {
            // Inserts directly into the list, without modification tracking, a segment link or a
            // plausibility check.
            traceWindows.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            // Goes through Remove, so the segment link, the Modified flag, the plausibility check
            // and the IsTrace2Ram rule apply as they do for Remove.
            ITraceWindow traceWindow = traceWindows[index];
            if (traceWindow != null)
            {
                Remove(traceWindow);
            }
        }

        public ITraceWindow this[int index]
        {
            get
            {
                return traceWindows[index];
            }
            set
            {
                // Replaces the entry directly and does not update segment links or the
                // modification state.
                traceWindows[index] = value;
            }
        }

        #endregion
    }
}
