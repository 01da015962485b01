/*
 * Pairs an enable flag with the advanced code check data it governs.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public interface IAdvancedCodeCheckEnable : IModifiable
   {
      bool Enabled { get; set; }
      IAdvancedCodeCheck Data { get; }
   }
}
