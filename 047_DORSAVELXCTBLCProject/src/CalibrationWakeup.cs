/*
 * Holds the calibration wake-up settings shared by device configurations: a tool-present address,
 * a pattern, an ECU timeout, and a count of how many configurations currently have wake-up
 * switched on. The address is checked only while that count is above zero. To pass, a four-byte
 * range at the address must lie in a memory segment of type Dpmem; otherwise a localized error is
 * stored and Valid turns false. Checks rerun when the address changes, when any project memory
 * segment is modified, and when the count rises from zero to one, and the error is dropped when
 * the count returns to zero.
 */
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// PLT-301807 XETK Calibration Wake-Up
    /// Calibration Wakeup (ECU side data support).
    /// </summary>
    public class CalibrationWakeup : ICalibrationWakeup
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="memorySegments"></param>
        public CalibrationWakeup(IModifiable parent, IProjectMemorySegments memorySegments)
        {
            _memorySegments = memorySegments;
            // Subscribing here means a later segment edit reruns the address check, since a
            // changed segment can turn an accepted address into a rejected one.
            _memorySegments.MemorySegmentModified += OnMemorySegmentModified;
            // SetDefaultValues writes the fields directly and never touches the modification
            // controller, which is why it can run before the controller is created below.
            SetDefaultValues();

            _modificationController = new ModificationController();
            _modificationController.Owner = this;
            _modificationController.Parent = parent;
        }

        /// <summary>
        /// Event handler for memory segments modifications.
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="changedProperty"></param>
        private void OnMemorySegmentModified(IMemorySegmentBase segment, MemoryProperty changedProperty)
        {
            // The segment and property arguments are ignored; any segment change triggers the full
            // address check.
            CheckPlausibility();
        }

        /// <summary>
        /// CalibrationWakeup check.
        /// </summary>
        public void CheckPlausibility()
        {
            // When checks are suppressed, the method returns before clearing _errorMessage, so an
            // error found earlier stays in place.
            if (!FunctionLibrary.PlausibilityCheckSuppressor.PlausiCheckEnabled)
            { return; }
            using (CategoryManager catMan = new CategoryManager(Categories.ParseHex))
            {
                // Clearing first lets a stale error vanish once the address is accepted or no
                // configuration is active.
                _errorMessage = null;
                if (_activeConfigurationsCounter > 0)
                {
                    // Asks for the segment containing four bytes starting at the address; a
                    // missing segment and a segment of another type both give the same error.
                    IProjectMemorySegment segment = _memorySegments.FindContainingSegment(_calToolPresentAddress, 4);
                    if (segment == null || segment.Type != MemorySegmentType.Dpmem)
                    {
                        _errorMessage = ServiceProxy.ResourceService.LoadString("Text.CalibrationWakeup.InvalidAddress");
                        ServiceProxy.Logging.AddEntry(_errorMessage, LoggingLevel.Debug);
                    }
                }
            }
        }

        /// <summary>
        /// Sets default values.
        /// </summary>
        private void SetDefaultValues()
        {
            this._calToolPresentAddress = 0;
            this._calToolPresentPattern = 0;
            this._ecuTimeout = 0;
        }

        #region ICalibrationWakeup Members

        /// <summary>
        /// PLT-301807 XETK Calibration Wake-Up
        /// </summary>
        public ulong CalToolPresentAddress
        {
            get
            {
                return _calToolPresentAddress;
            }
            set
            {
                if (_calToolPresentAddress != value)
                {
                    _calToolPresentAddress = value;
                    // Only the address takes part in the check, so only this setter reruns it; the
                    // pattern and timeout setters just flag the change.
                    CheckPlausibility();
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// PLT-301807 XETK Calibration Wake-Up
        /// </summary>
        public ulong CalToolPresentPattern
        {
            get
            {
                return _calToolPresentPattern;
            }
            set
            {
                if (_calToolPresentPattern != value)
                {
                    _calToolPresentPattern = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// PLT-301807 XETK Calibration Wake-Up
        /// </summary>
        public uint EcuTimeout
        {
            get
            {
                return _ecuTimeout;
            }
            set
            {
                if (_ecuTimeout != value)
                {
                    _ecuTimeout = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Updates the active or inactive status.
        /// </summary>
        /// <param name="enabled">A flag indicating whether at least one CW-enabled configuration has been activated or deactivated.</param>
        public void HandleConfigurationEnabling(bool enabled)
        {
            // One call arrives per configuration toggle; e.g. with two enabled configurations the
            // counter is 2, and the check ran only when the first one raised it from 0 to 1.
            if (enabled)
            {
                _activeConfigurationsCounter++;
                if (_activeConfigurationsCounter == 1)
                {
                    CheckPlausibility();
                }
            }
            else
            {
                // A disable while the counter is already zero is ignored, so the unsigned counter
                // never wraps around.
                if (_activeConfigurationsCounter > 0)
                {
                    _activeConfigurationsCounter--;
                    if (_activeConfigurationsCounter == 0)
                    {
                        // With no active configuration the address no longer matters, so any
                        // stored error is dropped and Valid becomes true.
                        _errorMessage = null;
                    }
                }
            }
        }
        #endregion

        #region IValidatable Members

        public bool Valid
        {
            // True whenever no error text is stored, which includes the state before any check has
            // run.
            get { return string.IsNullOrWhiteSpace(_errorMessage); }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }

        #endregion

        #region IModifiable Members

        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }

        #endregion

        #region Populate

        /// <summary>
        /// Sets values to ETK intern values from given TP_BLOB.
        /// </summary>
        /// <param name="ohiData">source object</param>
        public void Populate(ETK_XETK_DATA ohiData)
        {
            // Fields are written directly, bypassing the setters, so loading neither marks the
            // object modified nor reruns the address check.
            if(ohiData.TP_BLOB != null && ohiData.TP_BLOB.CAL_WAKEUP != null)
            {
                TP_BLOBCAL_WAKEUP cwData = ohiData.TP_BLOB.CAL_WAKEUP;

                this._calToolPresentAddress = cwData.CAL_TOOL_PRESENT.ADDRESS;
                this._calToolPresentPattern = cwData.CAL_TOOL_PRESENT.PATTERN;
                this._ecuTimeout = cwData.CAL_TOOL_PRESENT.TIMEOUT;
            }
            else
            {
                // Without a wake-up block all three values return to zero; the
                // active-configuration counter is left unchanged.
                SetDefaultValues();
            }
        }

        #endregion

        #region private fields

        private ulong _calToolPresentAddress;
        private ulong _calToolPresentPattern;
        private uint _ecuTimeout;

        private uint _activeConfigurationsCounter = 0;
        private ModificationController _modificationController;
        private IProjectMemorySegments _memorySegments;
        private string _errorMessage;

        #endregion
    }
}
