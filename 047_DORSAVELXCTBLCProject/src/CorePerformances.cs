/*
 * Holds the per-core performance entries that are read from and written to the first ECU_PROPERTY
 * of an ETK_XETK_DATA TP_BLOB, and validates them. Add and Remove mark the list modified through
 * its ModificationController, while Populate fills it without doing so. CheckPlausibility resets
 * errorMessage and recomputes the per-entry ErrorMessage values that CorePerformance.Valid reads.
 * These messages reflect the entries only as of the last CheckPlausibility call.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;
    using global::FunctionLibrary;

    /// <summary>
    /// Implementation of CorePerformances in IF_DATA_ETK_XETK TP_BLOB TP_BLOBECU_PROPERTY TP_BLOBECU_PROPERTYCORE_PERFORMANCE.
    /// </summary>
    public class CorePerformances : Modifiable, ICorePerformances
    {
        /// <summary>
        /// Last error set during CheckPlausibility; null means no error. Later errors overwrite
        /// earlier ones, so only one message is kept.
        /// </summary>
        private string errorMessage;
        private List<ICorePerformance> performances = new List<ICorePerformance>();

        /// <summary>
        /// Initializes a new instance of the CorePerformances class.
        /// </summary>
        /// <param name="parent">Owning IModifiable.</param>
        public CorePerformances(IModifiable parent)
        {
            this.ModificationController.Owner = this;
            this.ModificationController.Parent = parent;
        }

        #region Properties

        /// <summary>
        /// Gets a array of current core performance objects.
        /// </summary>
        public ICorePerformance[] Performances
        {
            get
            {
                // ToArray returns a new array, so callers cannot add or remove entries through it;
                // that goes through AddCorePerformance and RemoveCorePerformance.
                return this.performances.ToArray();
            }
        }

        /// <summary>
        /// Gets the error message if invalid.
        /// </summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
        }

        #endregion

        /// <summary>
        /// Add new core performnace to list.
        /// </summary>
        /// <returns>New core performance object.</returns>
        public ICorePerformance AddCorePerformance()
        {
            // The new entry has CoreNumber 0, so adding two entries without changing either makes
            // CheckPlausibility report core 0 as not unique.
            ICorePerformance performance = new CorePerformance(this);
            this.performances.Add(performance);
            this.ModificationController.Modified = true;
            return performance;
        }

        /// <summary>
        /// Remove given core performance from list.
        /// </summary>
        /// <param name="performance">Core performance to remove.</param>
        /// <returns>True if removed, false otherwise.</returns>
        public bool RemoveCorePerformance(ICorePerformance performance)
        {
            bool result = this.performances.Remove(performance);
            if (result)
            {
                this.ModificationController.Modified = true;
            }

            return result;
        }

        /// <summary>
        /// Sets a new error message if needed.
        /// </summary>
        public void CheckPlausibility()
        {
            // Distab checks come first. An entry whose two distab flags are both valid gets its
            // message cleared; otherwise its existing message, which may be null, becomes the
            // list's error.
            this.errorMessage = null;
            foreach (ICorePerformance performance in this.performances)
            {
                if (performance.DistabBytesPerSecondValid && performance.DistabVariablesPerSecondValid)
                {
                    performance.ErrorMessage = null;
                }
                else
                {
                    this.SetErrorInternal(performance.ErrorMessage);
                }
            }

            // Unique
            Dictionary<int, ICorePerformance> found = new Dictionary<int, ICorePerformance>();
            for (int i = 0; i < this.performances.Count; i++)
            {
                ICorePerformance performance = this.performances[i];
                if (performance.CoreNumber < 0)
                {
                    this.SetError(performance, "Text.CorePerformances.NoNegativeCoreNumbers");
                }
                else if (found.ContainsKey(performance.CoreNumber))
                {
                    // Only the later duplicate gets the formatted message, and that message is
                    // copied to the first entry stored for that number. Example: cores 0, 1, 0
                    // mark the entries at index 2 and 0 with the same text and leave index 1
                    // valid.
                    this.SetError(performance, "Text.CorePerformances.CoreNotUnique", performance.CoreNumber);
                    found[performance.CoreNumber].ErrorMessage = performance.ErrorMessage;
                }
                else
                {
                    found.Add(performance.CoreNumber, performance);
                }
            }
        }

        /// <summary>
        /// Populate data from A2L file.
        /// </summary>
        /// <param name="data">A2L data.</param>
        public void Populate(global::ETK_XETK_DATA data)
        {
            this.performances.Clear();

            // Only the first ECU_PROPERTY element is read, and TP_BLOB must be non-null.
            // CorePerformance.Populate sets its fields directly, so loading raises no
            // modification.
            if (data.TP_BLOB.ECU_PROPERTY != null &&
               data.TP_BLOB.ECU_PROPERTY.Length > 0 &&
               data.TP_BLOB.ECU_PROPERTY[0].CORE_PERFORMANCE != null)
            {
                foreach (TP_BLOBECU_PROPERTYCORE_PERFORMANCE performance in data.TP_BLOB.ECU_PROPERTY[0].CORE_PERFORMANCE)
                {
                    ICorePerformance cp = new CorePerformance(this);
                    cp.Populate(performance);
                    this.performances.Add(cp);
                }
            }
        }

        /// <summary>
        /// Extract data into A2L file.
        /// </summary>
        /// <param name="data">A2L file data.</param>
        public void ExtractData(global::ETK_XETK_DATA data)
        {
            // An existing ECU_PROPERTY array must hold at least one element, because index 0 is
            // written without a length check.
            if (data.TP_BLOB.ECU_PROPERTY == null)
            {
                data.TP_BLOB.ECU_PROPERTY = new TP_BLOBECU_PROPERTY[1];
                data.TP_BLOB.ECU_PROPERTY[0] = new TP_BLOBECU_PROPERTY();
            }

            // The CORE_PERFORMANCE array is always replaced, so entries already in the file are
            // dropped; an empty list writes a zero-length array.
            data.TP_BLOB.ECU_PROPERTY[0].CORE_PERFORMANCE = new TP_BLOBECU_PROPERTYCORE_PERFORMANCE[this.performances.Count];
            for (int i = 0; i < this.performances.Count; i++)
            {
                ICorePerformance performance = this.performances[i];
                data.TP_BLOB.ECU_PROPERTY[0].CORE_PERFORMANCE[i] = new global::TP_BLOBECU_PROPERTYCORE_PERFORMANCE();
                performance.ExtractData(data.TP_BLOB.ECU_PROPERTY[0].CORE_PERFORMANCE[i]);
            }
        }

        private void SetError(string key, params object[] args)
        {
            string value = ServiceProxy.ResourceService.LoadString(key);
            this.SetErrorInternal(string.Format(value, args));
        }

        /// <summary>
        /// The resource text is used as a string.Format pattern with args, and the result is stored
        /// both on the entry and as the list's error.
        /// </summary>
        private void SetError(ICorePerformance performance, string key, params object[] args)
        {
            string value = ServiceProxy.ResourceService.LoadString(key);
            performance.ErrorMessage = string.Format(value, args);
            this.SetErrorInternal(performance.ErrorMessage);
        }

        private void SetErrorInternal(string text)
        {
            this.errorMessage = text;
        }
    }
}
