using FunctionLibrary;
using System;
using System.Linq;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// The BLC Data Model Structure will provide the data for the 'Advance Code Check' feature of the XIL BLC API
    /// </summary>
    public class AdvancedCodeCheck : IAdvancedCodeCheck
    {
        private UInt64 _patternAddressData;
        private UInt64 _patternAddressRam;
        private UInt64 _patternAddressWorkingPage;
        private UInt32 _patternLength;
        private UInt32 _patternRefreshTimeout;

        /// <summary>
        /// Backing field for interface 'IModifiable/ModificationController'
        /// </summary>
        private readonly ModificationController _modificationController;

        private readonly IProjectMemorySegments _memorySegments;

        /// <summary>
        /// Ticker which counts the amount of active configuratetions using this instance to determine
        /// when the data should be checked and when not.
        /// </summary>
        private uint _activeConfigurationsCounter;

        /// <summary>
        /// This variable is used to hold a possible error message. After a successful plausibility check
        /// it will be set to NULL, otherwise contains an error message.
        /// </summary>
        private string _errorMessage;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="memorySegments">The configuration </param>
        public AdvancedCodeCheck(IModifiable parent, IProjectMemorySegments memorySegments)
        {
            _memorySegments = memorySegments;
            // Any change to the memory layout can make the configured addresses fall outside or
            // inside a segment, so the check runs again.
            _memorySegments.MemorySegmentModified += (segment, property) => CheckPlausibility();
            _memorySegments.MemorySegmentListModified += () => CheckPlausibility();

            _modificationController = new ModificationController();
            _modificationController.Parent = parent;
            _modificationController.Owner = this;
            // Every property change sets Modified and therefore triggers a new plausibility check.
            _modificationController.OnModifiedEventHandler += OnModified;
        }

        /// <summary>
        /// callback after data was modified
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            CheckPlausibility();
        }

        /// <summary>
        /// Backing interface 'IModificationController'
        /// </summary>
        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }

        /// <summary>
        /// Memory address of the 32 bit Code Checksum A2L signal
        /// type: ULONG
        /// </summary>
        public UInt64 PatternAddressData
        {
            get { return _patternAddressData; }
            set
            {
                // Assigning an equal value does not raise Modified and does not run a check.
                if (_patternAddressData != value)
                {
                    _patternAddressData = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Memory address of the 32 bit code checksum measured on target
        /// type: ULONG
        /// </summary>
        public UInt64 PatternAddressRam
        {
            get { return _patternAddressRam; }
            set
            {
                if (_patternAddressRam != value)
                {
                    _patternAddressRam = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Memory address used for Bank Switching triggered by Sync-DMA.
        /// type: ULONG
        /// </summary>
        public UInt64 PatternAddressWorkingPage
        {
            get { return _patternAddressWorkingPage; }
            set
            {
                if (_patternAddressWorkingPage != value)
                {
                    _patternAddressWorkingPage = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Get or sets the pattern length. This value represents the /end part of the range which will
        /// be compared and copied. Must be greater zero.
        /// type: ULONG
        /// </summary>
        public UInt32 PatternLength
        {
            get { return _patternLength; }
            set
            {
                if (_patternLength != value)
                {
                    _patternLength = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the refresh timeout.
        /// type: ULONG
        /// </summary>
        public UInt32 PatternRefreshTimeout
        {
            get { return _patternRefreshTimeout; }
            set
            {
                if (_patternRefreshTimeout != value)
                {
                    _patternRefreshTimeout = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// determines if the data inside this class is valid
        /// </summary>
        public bool Valid
        {
            // Empty and whitespace-only messages both count as valid.
            get { return String.IsNullOrWhiteSpace(_errorMessage); }
        }

        /// <summary>
        /// returns the last recorded error message or <code>null</code> if the last check was a success.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Interface 'IADvanceCodeChec', Method 'Populate'
        /// populates this instance with the values from the firmware a2l file
        /// </summary>
        /// <param name="data"></param>
        public void Populate(ETK_XETK_DATA data)
        {
            if (data.TP_BLOB != null)
            {
                if (data.TP_BLOB.CODE_CHK != null)
                {
                    TP_BLOBCODE_CHK codeChk = data.TP_BLOB.CODE_CHK;
                    // Populate writes the fields directly, so neither Modified nor a plausibility
                    // check is raised.
                    _patternAddressData = codeChk.DATA_ADDRESS;
                    _patternAddressRam = codeChk.EXRAM_ADDRESS;
                    _patternLength = codeChk.DATA_LENGTH;
                    // A refresh timeout that is not specified becomes 0, which the plausibility
                    // check reports as invalid.
                    _patternRefreshTimeout = (codeChk.REFRESH_TIMEOUTSpecified) ? codeChk.REFRESH_TIMEOUT : 0;
                }
                if(data.TP_BLOB.PAGE_SWITCH_METHOD != null && 
                    data.TP_BLOB.PAGE_SWITCH_METHOD.CODE_CHK_PATTERN_WP != null)
                {
                    _patternAddressWorkingPage = data.TP_BLOB.PAGE_SWITCH_METHOD.CODE_CHK_PATTERN_WP.ADDRESS;
                }

            }
        }

        /// <summary>
        /// Interface 'IADvanceCodeChec', Method 'HandleConfigurationEnabling'
        /// </summary>
        /// <param name="enabled"></param>
        public void HandleConfigurationEnabling(bool enabled)
        {
            // Every configuration that uses the data counts once. Checks run only while at least
            // one is enabled.
            if (enabled)
            {
                _activeConfigurationsCounter++;
                // The check runs on the transition from 0 to 1, not on every further enable.
                if (_activeConfigurationsCounter == 1)
                {
                    //test very basic check as we are now in the case where one user is activated
                    CheckPlausibility();
                }
            }
            else
            {
                // A surplus disable is ignored, so the counter never wraps below zero.
                if (_activeConfigurationsCounter > 0)
                {
                    _activeConfigurationsCounter--;
                    if (_activeConfigurationsCounter == 0)
                    {
                        // With no user left, any pending error is dropped, because unused data is
                        // not reported.
                        _errorMessage = null;
                    }
                }
            }
        }

        /// <summary>
        /// Interface 'IADvanceCodeChec', Method 'PerformPlausibilityCheck'
        /// </summary>
        public void CheckPlausibility()
        {
            // While checks are globally suppressed, the previous message stays unchanged.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled) 
                return;

            using (new CategoryManager(Categories.AdvancedCodeCheck))
            {
                // Each check starts from a clean state. Later failures overwrite earlier ones, so
                // only the last failing rule's message is kept, although each one is logged.
                _errorMessage = null;

                // only check if there is at least one configuration using this data
                if (_activeConfigurationsCounter > 0)
                {
                    // The whole range from the address over PatternLength bytes must lie in one
                    // ROM segment. The RAM copy below must lie in one RAM segment.
                    var segment = _memorySegments.FindContainingSegment(_patternAddressData, _patternLength);
                    if (segment == null || segment.Type != MemorySegmentType.ROM)
                    {
                        _errorMessage = ServiceProxy.ResourceService.LoadString("Text.AdvancedCodeCheck.InvalidDataAddress");
                        ServiceProxy.Logging.AddEntry(_errorMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.ERROR);
                    }

                    segment = _memorySegments.FindContainingSegment(_patternAddressRam, _patternLength);
                    if (segment == null || segment.Type != MemorySegmentType.Ram)
                    {
                        _errorMessage = ServiceProxy.ResourceService.LoadString("Text.AdvancedCodeCheck.InvalidRamAddress");
                        ServiceProxy.Logging.AddEntry(_errorMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.ERROR);
                    }

                    if (_patternRefreshTimeout == 0)
                    {
                        _errorMessage = ServiceProxy.ResourceService.LoadString("Text.AdvancedCodeCheck.InvalidRefreshTimeout");
                        ServiceProxy.Logging.AddEntry(_errorMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.ERROR);
                    }

                    if (_patternLength == 0)
                    {
                        _errorMessage = ServiceProxy.ResourceService.LoadString("Text.AdvancedCodeCheck.InvalidPatternLength");
                        ServiceProxy.Logging.AddEntry(_errorMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.ERROR);
                    }
                }
            }
        }    
    }
}
