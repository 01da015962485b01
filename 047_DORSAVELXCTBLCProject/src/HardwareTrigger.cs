/*
 * A trigger whose number is its ID. When it writes its raster data, it lets the base class fill
 * the XETK-specific block first, then stores its ID as the trigger number and sets the timer,
 * trace trigger, stim event and start-measurement event fields to -1. Its display name and its
 * equality both come from the ID.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  using DORSAVEL.XCT.ASC.Logging;

  /// <summary />
  public class HardwareTrigger : Trigger, IHardwareTrigger
  {
    /// <summary />
    /// <param name="id"></param>
    /// <param name="triggers"></param>
    public HardwareTrigger(uint id, ITriggers triggers) : base(id, triggers)
    {
    }

    /// <summary />
    /// <param name="ohiXETK_SPECIFIC"></param>
    public override void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
    {
      base.ExtractData(ohiXETK_SPECIFIC);
      // These assignments run after the base call, so they override whatever the base class wrote
      // into the same fields.
      ohiXETK_SPECIFIC.TRIGGER_NO = (long)ID;
      ohiXETK_SPECIFIC.TIMER = -1;
      ohiXETK_SPECIFIC.TRACE_TRIGGER = -1;
      ohiXETK_SPECIFIC.STIM_EVENT = -1;
      ohiXETK_SPECIFIC.START_MEASUREMENT_EVENT = -1;
    }
    public override string Name
    {
      get 
      {
        // ID 0 has its own resource name. Any other ID gives the prefix followed by the number;
        // for example, ID 3 gives "<prefix> 3".
        if (ID == 0)
        {
          return ServiceProxy.ResourceService.LoadString("Text.Trigger.HardwareTrigger.Dynamic");
        }

        return string.Format("{0} {1}", ServiceProxy.ResourceService.LoadString("Text.Trigger.HardwareTrigger.NamePrefix"), ID);
      }
    }

    public override bool Equals(object obj)
    {
      if (obj is IHardwareTrigger)
      {
        // Equality looks only at IDs, so any IHardwareTrigger with the same ID compares equal,
        // whatever its concrete type.
        return ID.Equals((obj as IHardwareTrigger).ID);
      }
      else
      {
        return false;
      }
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
