/*
 * Exposes a settable link to the configuration that an object belongs to.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public interface IConfigAssignment
   {
      IConfiguration Configuration { get; set; }
   }
}
