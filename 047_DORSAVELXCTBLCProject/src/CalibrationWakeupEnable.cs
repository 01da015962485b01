/*
 * Records whether one device takes part in calibration wake-up, on top of a shared
 * ICalibrationWakeup that holds the actual settings. Each real change of the enabled state,
 * through the Enabled setter or through Populate, is reported to the shared object so its
 * active-configuration counter stays in step. Populate derives the state from whether the device
 * id appears in the blob's reference list. ExtractData writes the shared settings once per blob
 * and adds the id of each enabled device to that list.
 */
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// PLT-301807 XETK Calibration Wake-Up
    /// Calibration Wakeup Configuration Data.
    /// </summary>
    public class CalibrationWakeupEnable : ICalibrationWakeupEnable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="calibrationWakeup"></param>
        public CalibrationWakeupEnable(IModifiable parent, ICalibrationWakeup calibrationWakeup)
        {
            _calibrationWakeup = calibrationWakeup;
            // Starting disabled means this object has added nothing to the shared counter until it
            // is enabled.
            _enabled = false;

            _modificationController = new ModificationController();
            _modificationController.Owner = this;
            _modificationController.Parent = parent;
        }

        #region ICalibrationWakeupEnable Members

        /// <summary>
        /// PLT-301807 XETK Calibration Wake-Up
        /// </summary>
        public ICalibrationWakeup CalibrationWakeupData
        {
            get 
            { 
                return _calibrationWakeup;
            }
        }

        /// <summary>
        /// PLT-301807 XETK Calibration Wake-Up
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    // Reporting only on an actual change keeps the shared counter balanced, with
                    // each enable matched by one later disable.
                    _calibrationWakeup.HandleConfigurationEnabling(_enabled);
                    _modificationController.Modified = true;
                }
            }
        }


        #endregion

        #region IValidatable Members

        public bool Valid
        {
            // A disabled device does not use the shared address, so errors in the shared settings
            // do not make this entry invalid.
            get { return !_enabled || _calibrationWakeup.Valid; }
        }

        #endregion

        #region IModifiable Members

        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }

        #endregion

        #region ExtractData
        
        /// <summary>
        /// Sets the enabling state from the given data.
        /// </summary>
        /// <param name="ohiData">source object</param>
        /// <param name="deviceId">id of corresponding TP-BLOB</param>
        public void Populate(ETK_XETK_DATA ohiData, ulong deviceId)
        {
            // The previous state is kept so the shared counter hears only about a real change;
            // reporting an unchanged true would count this device twice.
            bool wasEnabled = this._enabled;
            if (ohiData.TP_BLOB != null && ohiData.TP_BLOB.CAL_WAKEUP != null)
            {
                // The device counts as enabled when its id is found in the wake-up block's
                // reference array.
                this._enabled = ArrayFunctions.ContainsElement(ohiData.TP_BLOB.CAL_WAKEUP.ETK_XETK_REF, deviceId, true);
            }
            else
            {
                this._enabled = false;
            }
            //set CW active status
            if (wasEnabled != this._enabled)
            {
                // The field is set directly, so loading updates the shared counter but does not
                // mark this object modified.
                _calibrationWakeup.HandleConfigurationEnabling(this._enabled);
            }
        }

        /// <summary>
        /// Extracts data from intern variables.
        /// </summary>
        /// <param name="ohiData">target object</param>
        /// <param name="deviceId">id of corresponding TP-BLOB</param>
        public void ExtractData(ETK_XETK_DATA ohiData, ulong deviceId)
        {
            // Disabled devices write nothing, not even an empty wake-up block.
            if (!_enabled)
            {
                return;
            }

            if (ohiData.TP_BLOB == null)
            {
                ohiData.TP_BLOB = new TP_BLOB();
            }

            if (ohiData.TP_BLOB.CAL_WAKEUP == null)
            {
                // The first enabled device extracted into this blob creates the block, writes the
                // shared address, pattern and timeout, and sets the pin field to the fixed value
                // 0x00000001; later devices find the block present.
                ohiData.TP_BLOB.CAL_WAKEUP = new TP_BLOBCAL_WAKEUP();
                
                TP_BLOBCAL_WAKEUP ohiTps = ohiData.TP_BLOB.CAL_WAKEUP;
                
                ohiTps.CAL_WAKEUP_PIN = 0x00000001;
                ohiTps.CAL_TOOL_PRESENT = new TP_BLOBCAL_WAKEUPCAL_TOOL_PRESENT();   
                ohiTps.CAL_TOOL_PRESENT.ADDRESS = _calibrationWakeup.CalToolPresentAddress;
                ohiTps.CAL_TOOL_PRESENT.PATTERN = _calibrationWakeup.CalToolPresentPattern;
                ohiTps.CAL_TOOL_PRESENT.TIMEOUT = _calibrationWakeup.EcuTimeout;
                ohiTps.ETK_XETK_REF = ArrayFunctions.AppendElement(ohiTps.ETK_XETK_REF, deviceId);
            }
            else
            {
                // Later devices only add their id, so the values written by the first device are
                // kept; e.g. extracting devices 7 and 9 leaves one block that references both.
                ohiData.TP_BLOB.CAL_WAKEUP.ETK_XETK_REF = ArrayFunctions.AppendElement(ohiData.TP_BLOB.CAL_WAKEUP.ETK_XETK_REF, deviceId);
            }
        }
        
        #endregion
        
        #region private fields

        /// <summary>
        /// PLT-301807 XETK Calibration Wake-Up
        /// </summary>
        private ICalibrationWakeup _calibrationWakeup;

        private bool _enabled;
        private ModificationController _modificationController;

        #endregion

    }
}
