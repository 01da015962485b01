/*
 * Lists autostart behaviors; the first three take 0 to 2, and explicit values 3 to 6 follow.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum EAutostartBehavior
   {
      LAST_ACTIVE_PAGE,
      ALWAYS_WP,
      ALWAYS_RP,
      HALT = 3,
      RESET_AND_RUN = 4,
      RUN = 5,
      RequestAndStop = 6,
   }
}
