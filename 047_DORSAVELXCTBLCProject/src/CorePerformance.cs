namespace DORSAVEL.XCT.BLC.Project
{
    using global::FunctionLibrary;

    /// <summary>
    /// Implementation of CorePerformance IF_DATA_ETK_XETK TP_BLOB TP_BLOBECU_PROPERTY TP_BLOBECU_PROPERTYCORE_PERFORMANCE.
    /// </summary>
    public class CorePerformance : Modifiable, ICorePerformance
    {
        #region Fields

        private int coreNumber;
        private ulong bytesPs;
        private ulong variablesPs;
        private string warningMessage;
        private string errorMessage;
        /// <summary>
        /// Both flags start valid. CheckPlausibility treats a false flag as an error that has
        /// already been described in ErrorMessage.
        /// </summary>
        private bool distabBytesPerSecondValid = true;
        private bool distabVariablesPerSecondValid = true;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Initializes a new instance of the CorePerformance class.
        /// </summary>
        /// <param name="parent">Owner of this object.</param>
        public CorePerformance(IModifiable parent)
        {
            this.ModificationController.Owner = this;
            this.ModificationController.Parent = parent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the core including this performance. 0 by default.
        /// </summary>
        public int CoreNumber
        {
            get
            {
                return this.coreNumber;
            }

            set
            {
                if (this.coreNumber != value)
                {
                    this.coreNumber = value;
                    this.ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of exchanged bytes per second on this core.
        /// </summary>
        public ulong BytesPerSecond
        {
            get
            {
                return this.bytesPs;
            }

            set
            {
                if (this.bytesPs != value)
                {
                    this.bytesPs = value;
                    this.ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of exchanged variables per second on this core.
        /// </summary>
        public ulong VariablesPerSecond
        {
            get
            {
                return this.variablesPs;
            }

            set
            {
                if (this.variablesPs != value)
                {
                    this.variablesPs = value;
                    this.ModificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the values are valid, e.g. unique core number.
        /// </summary>
        public bool Valid => null == this.errorMessage;

        /// <summary>
        /// Gets or sets a value indicating whether the distab bytes per second is valid.
        /// </summary>
        public bool DistabBytesPerSecondValid
        {
            get { return this.distabBytesPerSecondValid; }
            set { this.distabBytesPerSecondValid = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the distab variables per second is valid.
        /// </summary>
        public bool DistabVariablesPerSecondValid
        {
            get { return this.distabVariablesPerSecondValid; }
            set { this.distabVariablesPerSecondValid = value; }
        }

        /// <summary>
        /// Gets or sets the error message in case Valid is false.
        /// </summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        /// <summary>
        /// Gets or sets the warning message for MCD based distab params.
        /// </summary>
        public string WarningMessage
        {
            get { return this.warningMessage; }
            set { this.warningMessage = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Populate the properties from A2L.
        /// </summary>
        /// <param name="data">Data from A2L.</param>
        public void Populate(global::TP_BLOBECU_PROPERTYCORE_PERFORMANCE data)
        {
            // Fields are assigned directly, so loading does not mark the object modified.
            this.coreNumber = data.CORE;
            this.bytesPs = data.BYTES_PERSECOND;
            this.variablesPs = data.VARIABLES_PERSECOND;
        }

        /// <summary>
        /// Extract data into A2L.
        /// </summary>
        /// <param name="data">A2L data to store in.</param>
        public void ExtractData(global::TP_BLOBECU_PROPERTYCORE_PERFORMANCE data)
        {
            data.CORE = this.coreNumber;
            data.BYTES_PERSECOND = this.bytesPs;
            data.VARIABLES_PERSECOND = this.variablesPs;
        }

        #endregion
    }
}
