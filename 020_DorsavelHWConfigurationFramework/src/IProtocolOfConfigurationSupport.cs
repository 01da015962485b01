/*
 * Returns a protocol of the item's configuration as a string.
 */
namespace Dorsavel.HWConfiguration.Framework
{
    public interface IProtocolOfConfigurationSupport
    {
        string GetProtocolOfConfiguration();
    }
}
