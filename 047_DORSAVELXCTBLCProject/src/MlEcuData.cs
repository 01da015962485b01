/*
 * Holds an ECU index and an optional performance limit for one ECU entry, read from and written
 * back to the ML_ECU_DATA part of an ETK_XETK_DATA blob. Setting either property to a new value
 * marks the modification controller modified, and the controller's modified event is wired to the
 * plausibility check. Enabling runs the check directly, while disabling clears the error. The
 * check sets an error message when the index is missing or zero, and Valid reports whether that
 * message is blank.
 */
using System;
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Represents an MlEcuData
    /// </summary>
    public class MlEcuData : IMlEcuData
    {
        #region Consructor

        public MlEcuData(IModifiable owner)
        {
            _modificationController = new ModificationController();
            _modificationController.Owner = this;
            _modificationController.Parent = owner;
            // Each modification event from this controller reruns the plausibility check.
            _modificationController.OnModifiedEventHandler +=
                new ModificationEventHandler(OnModified);
        }

        void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            CheckPlausibility();
        }

        #endregion

        #region IMltEcu Members
        public bool Enabled         
        {
            get
            {
                return _enabled; 
            }
            set
            {
                _enabled = value;
                if(_enabled)
                {
                    CheckPlausibility();                    
                }
                else
                {
                    // Disabling skips the check and clears the error, so a disabled entry stays
                    // Valid.
                    _errorMessage = String.Empty;
                }
            }
        }      
        
        public bool Defined
        {
            get
            {
                // An entry is defined as soon as it has an index, even 0; ExtractData writes data
                // only when this is true.
                return _ecuIndex.HasValue;
            }
        }

        public uint? EcuIndex        
        {
            get
            {
                return _ecuIndex;
            }
            set
            {
                // Assigning the same value, including null to null, leaves the modified flag
                // untouched.
                if (_ecuIndex != value)
                {
                    _ecuIndex = value;
                    _modificationController.Modified = true;
                }
            }
        }

        public uint? PerformanceLimit
        {
            get
            {
                return _performanceLimit;
            }
            set
            {
                if (_performanceLimit != value)
                {
                    _performanceLimit = value;
                    _modificationController.Modified = true;
                }
            }
        }
        
        public IModificationController ModificationController
        {
            get 
            {
                return _modificationController;
            }
        }
        #endregion

        #region IModelItemErrorMessage

        public bool Valid
        {
            get
            {
                // A fresh instance has a null message and so counts as valid until a check fails.
                return String.IsNullOrWhiteSpace(_errorMessage);
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }
        #endregion

        public void Populate(ETK_XETK_DATA data)
        {
            // Populate assigns the fields directly, so it neither marks the entry modified nor
            // runs the check.
            if ((data.TP_BLOB != null) && (data.TP_BLOB.ML_ECU_DATA != null))
            {
                _ecuIndex = data.TP_BLOB.ML_ECU_DATA.INDEX;                
                // A stored performance limit of 0 means none; e.g. 0 reads back as null, while 250
                // stays 250.
                if(data.TP_BLOB.ML_ECU_DATA.PERFORMANCE_LIMIT != 0)
                {
                    _performanceLimit = data.TP_BLOB.ML_ECU_DATA.PERFORMANCE_LIMIT;
                }
                else
                {
                    _performanceLimit = null;
                }
            }
            else
            {
                _ecuIndex = null;
                _performanceLimit = null;
            }            
        }

        public void ExtractData(ETK_XETK_DATA data)
        {            
            // write out only data if defined           
            if (Defined)
            {                
                if (data.TP_BLOB == null)
                {
                    data.TP_BLOB = new TP_BLOB();
                }
				
				if (data.TP_BLOB.ML_ECU_DATA == null)
                {
                    data.TP_BLOB.ML_ECU_DATA = new TP_BLOBML_ECU_DATA();
                }
                
                data.TP_BLOB.ML_ECU_DATA.INDEX = _ecuIndex.Value;                
                if(_performanceLimit.HasValue)
                {
                    data.TP_BLOB.ML_ECU_DATA.PERFORMANCE_LIMIT = _performanceLimit.Value;                    
                }
                else
                {
                    // A missing limit is written as 0, the value Populate turns back into null.
                    data.TP_BLOB.ML_ECU_DATA.PERFORMANCE_LIMIT = 0;
                }
            }
            else
            {                
                // An undefined entry removes its ML_ECU_DATA but keeps the TP_BLOB around it.
                if ((data.TP_BLOB != null) && (data.TP_BLOB.ML_ECU_DATA != null))
                {
                    data.TP_BLOB.ML_ECU_DATA = null;
                }
            }
        }

        public void CheckPlausibility()
        {
            // With plausibility checks switched off globally, the earlier error message is kept
            // unchanged.
            if (!FunctionLibrary.PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            using (FunctionLibrary.CategoryManager catMgr = new FunctionLibrary.CategoryManager(FunctionLibrary.Categories.Plausibility))
            {
                _errorMessage = String.Empty;

                if (!_enabled)
                {
                    return;
                }

                // An index of null or 0 is invalid; e.g. 3 passes and leaves the message empty. A
                // failing index also logs the message at Error level.
                if( (!_ecuIndex.HasValue) || (_ecuIndex == 0))
                {
                    _errorMessage = ServiceProxy.ResourceService.LoadString("Text.MlEcuData.IndexNotValid");
                    ServiceProxy.Logging.AddEntry(_errorMessage, LoggingLevel.Error);
                }
            }
        }

        private bool _enabled;
        private uint? _ecuIndex;
        private uint? _performanceLimit;
        private readonly ModificationController _modificationController;
        private string _errorMessage;
    }
}
