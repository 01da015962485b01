/*
 * Lists trigger change notifications with values 0 to 4. The Added names alias Created, and
 * TriggersUpdated aliases HardwareTriggersUpdated (4).
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum ETriggerNotification
   {
      TimerTriggerCreated,
      TimerTriggerDeleted,
      TraceTriggerCreated,
      TraceTriggerDeleted,
      HardwareTriggersUpdated,
      TimerTriggerAdded = TimerTriggerCreated,
      TraceTriggerAdded = TraceTriggerCreated,
      TriggersUpdated = HardwareTriggersUpdated,
   }
}
