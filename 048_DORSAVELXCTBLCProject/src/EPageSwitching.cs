/*
 * Lists page-switching methods with values 0 to 3; two extra names alias Mailbox and
 * DirectRegister.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum EPageSwitching
   {
      DirectRegister,
      ProtocolBased,
      Mailbox = 2,
      None = 3,
      PageSwitchMailbox = Mailbox,
      RegisterPageSwitch = DirectRegister,
   }
}
