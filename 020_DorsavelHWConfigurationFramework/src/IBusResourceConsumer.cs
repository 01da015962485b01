/*
 * Exposes a resource request string plus a flag recording whether that request was modified.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    public interface IBusResourceConsumer
    {
         bool ResourceRequestModified { get; set; }
         string GetResourceRequest();
    }
}
