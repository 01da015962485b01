/*
 * Exposes a TP blob string plus a settable modified flag.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    public interface IAsap1bDriverSupport
    {
        string GetTPBlob();
        bool TPBlobModified { get; set; }
    }
}
