/*
 * Declares the two settable throughput values, bytes and variables per second, that
 * ICorePerformance and IOverallEcuPerformance both inherit.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IDistabPerformance
    {
        ulong                   BytesPerSecond { get; set; }
        ulong                   VariablesPerSecond { get; set; }

    }
}
