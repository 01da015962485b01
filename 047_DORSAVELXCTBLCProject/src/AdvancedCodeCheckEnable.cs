using System;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class provides an ETK specific enable flag for the Advenced code check keyword.
    /// </summary>
    public class AdvancedCodeCheckEnable : IAdvancedCodeCheckEnable
    {
        // Member variables
        private bool _enabled;
        private readonly IAdvancedCodeCheck _data;

        /// <summary>
        /// Backing field for interface 'IModifiable/ModificationController'
        /// </summary>
        private readonly ModificationController _modificationController;

        /// <summary>
        /// Constructor, specifies parent/owner relationship
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="data"></param>
        public AdvancedCodeCheckEnable(IModifiable parent, IAdvancedCodeCheck data)
        {
            // Starts disabled, so the shared data counter is untouched until Populate or the
            // setter enables it.
            _enabled = false;
            _data = data;

            _modificationController = new ModificationController();
            _modificationController.Owner = this;
            _modificationController.Parent = parent;
            _modificationController.OnModifiedEventHandler += OnModified;
        }

        /// <summary>
        /// Triggers the configuration enabling function of the code check data module
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnModified(IModifiable sender, IModificationEventArgs e)
        {
            // Each Modified event passes the current state on. The setter raises Modified only on
            // a real change, so the counter stays balanced.
            _data.HandleConfigurationEnabling(_enabled);
        }

        /// <summary>
        /// Interface 'IAdvancedCodeCheckEnable', Method 'Enabled'
        /// </summary>
        /// <returns></returns>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    _modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Interface 'IAdvancedCodeCheckEnable', Method 'Data'
        /// </summary>
        public IAdvancedCodeCheck Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Backing interface 'IModificationController'
        /// </summary>
        public IModificationController ModificationController
        {
            get { return _modificationController; }
        }

        public void Populate(ETK_XETK_DATA ohiData, UInt64 deviceId)
        {
            // The check is enabled for this device only if CODE_CHK lists its id among its
            // references.
            bool enabled = ((ohiData.TP_BLOB != null) && (ohiData.TP_BLOB.CODE_CHK != null) && ArrayFunctions.ContainsElement(ohiData.TP_BLOB.CODE_CHK.ETK_XETK_REF, deviceId, true));
            // Populate does not raise Modified, so the data counter is updated here directly.
            if (_enabled != enabled)
            {
                _enabled = enabled;
                _data.HandleConfigurationEnabling(_enabled);
            }
        }

        public void ExtractData(ETK_XETK_DATA data, UInt64 deviceId)
        {
            // TPX-161 Return if not enabled to ensure data consistency
            if (!_enabled)
                return;

            // A disabled device writes nothing, so references from other devices stay unchanged.
            if (data.TP_BLOB == null)
            {
                data.TP_BLOB = new TP_BLOB();
            }
            if (data.TP_BLOB.CODE_CHK == null)
            {
                // The shared CODE_CHK entry is filled only by the first enabled device. Later
                // devices only add their id to the reference list.
                data.TP_BLOB.CODE_CHK = new TP_BLOBCODE_CHK();
                var codeChk = data.TP_BLOB.CODE_CHK;
                codeChk.DATA_ADDRESS = _data.PatternAddressData;
                codeChk.EXRAM_ADDRESS = _data.PatternAddressRam;
                codeChk.DATA_LENGTH = _data.PatternLength;
                codeChk.REFRESH_TIMEOUTSpecified = true;
                codeChk.REFRESH_TIMEOUT = _data.PatternRefreshTimeout;                
                codeChk.CODE_CHECK_ERROR_BHVR = errorBehavior.NO_RESET;
            }
            data.TP_BLOB.CODE_CHK.ETK_XETK_REF = ArrayFunctions.AppendElement(data.TP_BLOB.CODE_CHK.ETK_XETK_REF, deviceId);
            if (data.TP_BLOB.PAGE_SWITCH_METHOD == null)
            {
                data.TP_BLOB.PAGE_SWITCH_METHOD = new TP_BLOBPAGE_SWITCH_METHOD();
            }
            // The working-page address is rewritten on each call, so the last device extracted
            // decides its value.
            data.TP_BLOB.PAGE_SWITCH_METHOD.CODE_CHK_PATTERN_WP = new TP_BLOBPAGE_SWITCH_METHODCODE_CHK_PATTERN_WP();
            data.TP_BLOB.PAGE_SWITCH_METHOD.CODE_CHK_PATTERN_WP.ADDRESS = _data.PatternAddressWorkingPage;
        }    }
}
