/*
 * Plain data holder pairing an error code and message with flags for install, uninstall, repair
 * and modify.
 */
namespace Utilities.Common
{
    public class ErrorCode : IErrorCode
    {
        public long Code { get; set; }

        public string ErrorMessage { get; set; }

        public bool OnInstall { get; set; }

        public bool OnUninstall { get; set; }

        public bool OnRepair { get; set; }

        public bool OnModify { get; set; }
    }
}
