namespace Utilities.Common
{
    /// <summary>A return code of a package and the operations it applies to.</summary>
    public interface IErrorCode
    {
        long Code { get; set; }
        string ErrorMessage { get; set; }
        bool OnInstall { get; set; }
        bool OnUninstall { get; set; }
        bool OnRepair { get; set; }
        bool OnModify { get; set; }
    }
}
