/*
 * Adds device-specific validation on top of the DataModelChecker base. The constructor hands the
 * data model and the measurement list to the base and keeps the device type, and RunSpecificChecks
 * then calls a fixed sequence of checks. The two checks defined here read the ML_ECU_DATA block of
 * TP_BLOB. They apply only when the device type is XETKM or FETKM, and they report failure by
 * throwing an error built by ErrorManager.
 */
namespace Dorsavel.ETKA2LHandler
{
    public class DataModelCheckerOhi :
        DataModelChecker
    {
        /// <summary>
        /// Device type passed to the constructor; the ML_ECU_DATA checks skip their tests for any
        /// value other than XETKM and FETKM.
        /// </summary>
        private OhiDeviceType _deviceInitializerType ;

        public DataModelCheckerOhi(ETK_XETK_DATA dataModel,
                                   MeasurementList measurements,
                                   OhiDeviceType deviceInitializer=OhiDeviceType.NotRelevant) :
            base(dataModel, measurements)
        {
            _deviceInitializerType = deviceInitializer;
        }

        /// <summary>
        /// The calls run in this order, and CheckMlEcuData throws on failure, so a missing
        /// ML_ECU_DATA block stops CheckPerformanceLimit from running at all.
        /// </summary>
        protected override void RunSpecificChecks()
        {
            CheckPhysicalAddressForEtk();
            CheckSoftwareRevisionMemorySegment();
            CheckDirectTriggerUsage();
            CheckTraceWindowSerialAccess();
            CheckTraceWindowLocation();
            CheckDistabOutputRegardingTraceWindows();
            CheckTraceWindowDistabLocations();
            CheckTraceTriggeredRastersPriority();
            CheckTraceTriggerCfgDefinitions();
            CheckTraceTriggerFlags();
            CheckTraceWindowLocationRespectType();
            CheckTraceTriggerIdUniqueness();
            CheckTraceTriggerValues();
            CheckEcuIds();
            CheckUniqueDirectTriggerUsage();
            CheckOneShotMeasurementRaster();
            CheckWriteAtDataUpdateUsage();
            CheckMlEcuData();
            CheckPerformanceLimit();
        }

        public void CheckMlEcuData()
        {
            bool isXetkOrFetk = _deviceInitializerType == OhiDeviceType.XETKM || 
                                _deviceInitializerType == OhiDeviceType.FETKM;
            // An INDEX of 0 counts as undefined, so an XETKM device whose ML_ECU_DATA has INDEX 0
            // fails the same way as one with no block at all.
            bool isMlEcuDataDefined = dataModel.TP_BLOB != null &&
                                      dataModel.TP_BLOB.ML_ECU_DATA != null &&
                                      dataModel.TP_BLOB.ML_ECU_DATA.INDEX != 0;

            if (isXetkOrFetk && !isMlEcuDataDefined)
            {

                throw ErrorManager.CreateA2LError("Text.Check.MLEcu.DataNotDefined");
            }
        }

        public void CheckPerformanceLimit()
        {
            // The range is tested only when PERFORMANCE_LIMITSpecified is set; the value must be
            // above 0 and at most 100, so 100 passes while 0 or 101 throw.
            if ((_deviceInitializerType == OhiDeviceType.XETKM || 
                 _deviceInitializerType == OhiDeviceType.FETKM) &&
                 dataModel.TP_BLOB.ML_ECU_DATA != null &&
                 dataModel.TP_BLOB.ML_ECU_DATA.PERFORMANCE_LIMITSpecified)
            {
                if (dataModel.TP_BLOB.ML_ECU_DATA.PERFORMANCE_LIMIT <= 0 ||
                    dataModel.TP_BLOB.ML_ECU_DATA.PERFORMANCE_LIMIT > 100)
                {
                    throw ErrorManager.CreateA2LError("Text.Check.MLEcu.PerformanceLimitInvalid");
                }
            }
        }
    }
}
