/*
 * Exposes ECU information as a string with a settable modified flag.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    public interface IECUSupport
    {
        string GetECUInfo();

        bool ECUInfoModified
        {
            get; set;
        }
    }
}
