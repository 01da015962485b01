using System;
using System.Collections.Generic;

using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Container to manage EcuAreaDefinitions.
    /// </summary>
    internal class EcuAreasDefinitions : Modifiable, IEcuAreasDefinitions
    {
        #region Constants
        /// <summary>
        /// Maximum number of CoreLocal EcuAreas is 16, i.e. only CoreLocal Distab0 - Distab15 are allowed.
        /// Distab16 is for global area only.
        /// </summary>
        public const uint MAX_CORELOCAL_COUNT = 16;
        #endregion Constants

        /// <summary>
        /// EcuAreas list.
        /// </summary>
        private readonly List<IEcuAreaDefinitions> ecuAreas;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of EcuAreasDefinitions.
        /// </summary>
        /// <param name="parent">The parent object of this created instance.</param>
        public EcuAreasDefinitions(IModifiable parent)
        {
            // A new container always holds exactly one area, the global one.
            ModificationController.Owner = this;
            ModificationController.Parent = parent;
            this.ecuAreas = new List<IEcuAreaDefinitions> {
                new EcuAreaDefinitions(this, EDistabMemId.eGlobalDistab) }; //Add default global area.
        }
        #endregion Constructors

        /// <summary>
        /// Gets the collection of EcuAreas.
        /// </summary>
        public IList<IEcuAreaDefinitions> EcuAreas
        {
            // Returns the live list, so changes made through it bypass AddEcuArea and
            // RemoveEcuArea and do not raise Modified.
            get { return this.ecuAreas; }
        }

        /// <summary>
        /// Gets the single, global EcuArea instance.
        /// </summary>
        public IEcuAreaDefinitions GlobalEcuArea
        {
            get 
            {
                if (EcuAreas.Count == 0)
                {
                    return null;
                }

                // Returns the first area with eGlobalDistab, or null when none exists.
                foreach (IEcuAreaDefinitions ecuArea in EcuAreas)
                {
                    if (ecuArea.DistabMemId == EDistabMemId.eGlobalDistab)
                    {
                        return ecuArea;
                    }
                } 
                return null; 
            }
        }

        /// <summary>
        /// Gets the collection of CoreLocal EcuAreas.
        /// </summary>
        public IList<IEcuAreaDefinitions> CoreLocalAreas
        {
            get
            {
                if (EcuAreas.Count == 0)
                {
                    return new List<IEcuAreaDefinitions>();
                }

                // Builds a new list on each call. Every non-global area counts, including
                // eUndefined ones. Changing the returned list does not change the container.
                List<IEcuAreaDefinitions> coreLocalAreas = new List<IEcuAreaDefinitions>();
                foreach (IEcuAreaDefinitions ecuArea in EcuAreas)
                {
                    if (ecuArea.DistabMemId != EDistabMemId.eGlobalDistab)
                    {
                        coreLocalAreas.Add(ecuArea);
                    }
                }
                return coreLocalAreas;
            }
        }

        /// <summary>
        /// Gets containerwide plausibilty check error message.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>Checks the plausibility.</summary>
        public void CheckPlausibility()
        {
            // Messages from an earlier run are cleared first, so only errors from this run remain.
            ErrorMessage = null;
            if (EcuAreas.Count > 0)
            {
                foreach (IEcuAreaDefinitions ecuArea in EcuAreas)
                {
                    ecuArea.ErrorMessage = null;
                }
            }

            // The checks stop at the first failure. The id uniqueness check only runs once the
            // count and global checks pass.
            if (!CheckMinimumOneArea())
            {
                return; // fast exit
            }
            if (!CheckCoreLocalAreasCountWithinLimit())
            {
                return; // fast exit
            }
            if (!CheckOnlyOneGlobalArea())
            {
                return; // fast exit
            }
            CheckCoreLocalIdsAreUnique();
        }

        /// <summary>
        /// Minimum one EcuArea must be defined.
        /// </summary>
        /// <returns>True if check passes, false if error detected.</returns>
        private bool CheckMinimumOneArea()
        {
            if (EcuAreas.Count == 0)
            {
                SetError("Text.EcuAreas.EcuAreaCountIsZero");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maximum CoreLocal EcuAreas count must comply with the MAX_CORELOCAL_COUNT.
        /// </summary>
        /// <returns>True if check passes, false if error detected.</returns>
        private bool CheckCoreLocalAreasCountWithinLimit()
        {
            // Up to 16 core-local areas pass; a 17th fails.
            if (CoreLocalAreas.Count > MAX_CORELOCAL_COUNT)
            {
                SetError("Text.EcuAreas.CoreLocalEcuAreaCountTooHigh");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maximum one global EcuArea is allowed.
        /// </summary>
        /// <returns>True if check passes, false if error detected.</returns>
        private bool CheckOnlyOneGlobalArea()
        {
            // Zero global areas pass; only more than one is an error. In that case every global
            // area gets the message too.
            int checkCounter = 0;
            List<IEcuAreaDefinitions> detectedGlobalAreas = new List<IEcuAreaDefinitions>();
            foreach (IEcuAreaDefinitions ecuArea in EcuAreas)
            {
                if (ecuArea.DistabMemId == EDistabMemId.eGlobalDistab)
                {
                    detectedGlobalAreas.Add(ecuArea);
                    checkCounter++;
                }
            }

            if (checkCounter > 1)
            {
                SetError("Text.EcuAreas.GlobalEcuAreaCountTooHigh");
                foreach (IEcuAreaDefinitions ecuArea in detectedGlobalAreas)
                {
                    SetError(ecuArea, "Text.EcuAreas.GlobalEcuAreaCountTooHigh");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// CoreLocal EcuArea DistabMemIds must be unique.
        /// </summary>
        /// <returns>True if check passes, false if error detected.</returns>
        private bool CheckCoreLocalIdsAreUnique()
        {
            // The first pass counts every non-global id. The second pass flags every area of a
            // duplicated id, not only the later ones, so two eUndefined areas also count as
            // duplicates.
            Dictionary<EDistabMemId, int> checkCounter = new Dictionary<EDistabMemId,int>();
            
            // register all CoreLocalAreas
            foreach (IEcuAreaDefinitions ecuArea in EcuAreas)
            {
                if (ecuArea.DistabMemId != EDistabMemId.eGlobalDistab)
                {
                    EDistabMemId id = ecuArea.DistabMemId;
                    if (checkCounter.ContainsKey(id))
                    {
                        checkCounter[id]++;
                    }
                    else
                    {
                        checkCounter[id] = 1;
                    }
                }
            }

            // check CoreLocalArea Ids are unique
            bool coreLocalIdsUnique = true;
            foreach (IEcuAreaDefinitions ecuArea in EcuAreas)
            {
                if (ecuArea.DistabMemId != EDistabMemId.eGlobalDistab)
                {
                    EDistabMemId id = ecuArea.DistabMemId;
                    if (checkCounter[id] > 1)
                    {
                        SetError(ecuArea, "Text.EcuAreas.CoreLocalEcuAreaIdNotUnique");
                        // The container message is set and logged only once, for the first
                        // duplicate found.
                        if (ErrorMessage == null)
                        {
                            SetError("Text.EcuAreas.CoreLocalEcuAreaIdNotUnique");
                        }
                        coreLocalIdsUnique = false;
                    }
                }
            }

            return coreLocalIdsUnique;
        }

        /// <summary>
        /// Adds new EcuArea instance with default values to the EcuAreas list.
        /// </summary>
        public void AddEcuArea()
        {
            // The new area starts as global, so adding one without changing its DistabMemId makes
            // CheckOnlyOneGlobalArea fail.
            EcuAreaDefinitions ecuArea = new EcuAreaDefinitions(this);
            this.ecuAreas.Add(ecuArea);
            ModificationController.Modified = true;
        }

        /// <summary>
        /// Removes the given instance from the EcuAreas list.
        /// </summary>
        /// <param name="area">The EcuArea instance to remove.</param>
        public void RemoveEcuArea(IEcuAreaDefinitions area)
        {
            // Null and areas not in the list are ignored without raising Modified.
            if (area == null)
            {
                return;
            }

            if (EcuAreas.Contains(area))
            {
                this.EcuAreas.Remove(area);
                ModificationController.Modified = true;
            }
        }

        #region Serialization
        /// <summary>
        /// Initializes the data with data from the O-HI tables.
        /// </summary>
        /// <param name="ohiData">The O-HI tables to read from.</param>
        public void Populate(ETK_XETK_DATA ohiData)
        {
            // Clearing first keeps repeated loads from piling up areas. With no TP_BLOB the list
            // stays empty.
            ecuAreas.Clear();

            // previous to CTS 5.0 the event configuration data is not available -> no blob 
            if (ohiData.TP_BLOB == null)
            {
                return;
            }

            if (ohiData.TP_BLOB != null && ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA != null && ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.Length > 0)
            {
                int nbAreas = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.Length;
                for (int i = 0; i < nbAreas; i++)
                {
                    // Areas keep their order from the array, and index i makes each area read its
                    // own entry.
                    EcuAreaDefinitions ecuArea = new EcuAreaDefinitions(this);
                    ecuArea.Populate(ohiData, i);
                    ecuAreas.Add(ecuArea);
                }
            }

            // add default global area
            if (ecuAreas.Count == 0)
            {
                // Data with a blob but no areas gets the default global area, and AddEcuArea also
                // raises Modified here.
                AddEcuArea();
            }
        }

        /// <summary>
        /// Extracts the data to the given data structure.
        /// </summary>
        /// <param name="ohiData">The data structure to write to.</param>
        public void ExtractData(ETK_XETK_DATA ohiData)
        {
            // With no areas nothing is written, leaving any existing area array untouched.
            if (EcuAreas.Count == 0)
            {
                return; // fast exit
            }

            // Each area appends its own entry, so the written array follows the list order.
            foreach (IEcuAreaDefinitions ecuArea in EcuAreas)
            {
                ecuArea.ExtractData(ohiData);
            }
        }
        #endregion Serialization

        #region Messages with helper methods
        /// <summary>
        /// Sets the local error message text.
        /// Puts it also to the message service.
        /// </summary>
        /// <param name="key">The string resources key to be used.</param>
        /// <param name="args">Optional arguments to be inserted into the message.</param>
        private void SetError(string key, params object[] args)
        {
            // The resource text is used as a format string, so any placeholders in it need
            // matching args. Only this container-level message goes to the log.
            ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString(key), args);
            ServiceProxy.Logging.AddEntry(ErrorMessage, LoggingLevel.eError);
        }

        /// <summary>
        /// Sets the single EcuArea error message text, 
        /// does not put the content into the the message service.
        /// </summary>
        /// <param name="area">The EcuArea to set the error message for.</param>
        /// <param name="key">The string resources key to be used.</param>
        /// <param name="args">Optional arguments to be inserted into the message.</param>
        private void SetError(IEcuAreaDefinitions area, string key, params object[] args)
        {
            // Per-area messages are not logged; the container message carries the log entry.
            area.ErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString(key), args);
        }
        #endregion Messages with helper methods
    }
}
