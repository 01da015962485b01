/*
 * Exposes a read-only flag for the optional XCP time-correlation command.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public interface IA2LExportOptionalXcpCommands
   {
      bool TimeCorrelationProperties { get; }
   }
}
