/*
 * Applies a project configuration given as an XML string to an IProject and builds fixed or
 * automatic calibration and distab configurations. Each Create method takes a bool that selects
 * automatic configuration.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IProjectConfigurationApplicator
    {
        void ApplyProjectConfiguration(IProject project, string projectConfigurationXml);

        void ConvertToFixedCalibrationConfiguration(ICalibrationHandles projectHandles);

        void CreateAutomaticCalibrationConfiguration(ICalibrationHandles projectHandles, bool automaticConfiguration);

        void CreateAutomaticDistabConfiguration(IConfigList configurations, bool automaticConfiguration);
    }
}
