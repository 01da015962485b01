namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Decides which page is active after autostart: the last one used, or always the same page.
   /// </summary>
   public enum EAutostartBehavior
   {
      LAST_ACTIVE_PAGE,
      ALWAYS_WP,
      ALWAYS_RP,
   }
}
