/*
 * Wraps a project configuration for scripts, exposing its name and model identifier and importing
 * or removing its flash configuration. Relative folder paths are resolved through the script
 * environment first.
 */
namespace DORSAVEL.XCT.APIObjects
{
    public class APIConfiguration
    {
        private readonly BLC.Project.IConfiguration _configuration;
        private readonly IRuntimeScriptEnvironment _runtimeScriptEnvironment;

        public BLC.Project.IConfiguration Configuration => _configuration;

        public APIConfiguration(BLC.Project.IConfiguration c, IRuntimeScriptEnvironment runtimeScriptEnvironment)
        {
            _configuration = c;
            _runtimeScriptEnvironment = runtimeScriptEnvironment;
        }

        public override int GetHashCode()
        {
            return _configuration.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Two wrappers count as equal when their hash codes match, which for two
            // APIConfiguration objects means the hash codes of the wrapped configurations.
            return obj != null && GetHashCode() == obj.GetHashCode();
        }

        public string Name => _configuration.Name;

        public string ModelIdentifier => _configuration.ModelIdentifier;

        public bool ImportFlashConfiguration(string folderPath)
        {
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                throw new XCTAutomationAPIException("Invalid filepath");
            }

            // Resolved before the existence check, so a relative path is tested where the script
            // environment places it.
            folderPath = _runtimeScriptEnvironment.GetAbsoluteFilePath(folderPath);

            if (!System.IO.Directory.Exists(folderPath))
            {
                throw new XCTAutomationAPIException("'" + folderPath + "' does not exist or is no directory!");
            }

            // Returns false without importing when there is no flash configuration or it is not
            // available; the path checks above still throw first.
            if(_configuration.ConfigData.FlashConfiguration != null && _configuration.ConfigData.FlashConfiguration.IsAvailable)
            {
                _configuration.ConfigData.FlashConfiguration.ImportFlashConfiguration(folderPath);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void RemoveFlashConfiguration()
        {
            // Does nothing when no flash configuration is present or available.
            if(_configuration.ConfigData.FlashConfiguration != null && _configuration.ConfigData.FlashConfiguration.IsAvailable)
            {
                _configuration.ConfigData.FlashConfiguration.RemoveFlashConfig();
            }
        }
    }
}
