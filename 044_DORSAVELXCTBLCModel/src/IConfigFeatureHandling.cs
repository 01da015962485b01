/*
 * Root of the config feature data: the features, the enabling, disabling, plausibility, deduction
 * and memory layout tables, and the export condition groups, loaded from one XmlElement.
 * GetConfigFeature finds a feature by key, and two other methods return the device feature and the
 * MCU feature.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
    public interface IConfigFeatureHandling
    {
        IConfigFeature[]            ConfigFeatures          { get; set; }
        IFeatureConditionTable[]    EnablingTables          { get; set; }
        IFeatureConditionTable[]    DisablingTables         { get; }
        IPlausibilityTable[]        PlausibilityTables      { get; set; }
        List<IExportConditionGroup> ExportConditions        { get; }
        IMemoryLayoutTable          MemoryLayoutTable       { get; }
        IDeductionTable[]           DeductionTables         { get; }
        IConfigFeature GetConfigFeature(String strKey);
        String[] GetVerificationRelevantKeys(bool useHardwareFeatures);
        IConfigFeature GetDeviceFeature();
        IConfigFeature GetMcuFeature();
        void Load(XmlElement element);
    }
}
