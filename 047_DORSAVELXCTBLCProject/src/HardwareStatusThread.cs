/*
 * Runs a timer that, while started, asks the hardware access object on each tick to refresh the
 * connection states and hardware events of all devices, and also the hardware state of the active
 * device when one is set. Starting does nothing while a timer already exists, and stopping
 * disposes the timer and clears it so the timer can be started again. Each tick runs its work
 * through the hardware synchronization object's worker-thread action. A flag drops any tick that
 * arrives while the previous one is still running.
 */
namespace DORSAVEL.XCT.BLC.Project
{
  using DORSAVEL.XCT.ASC.Logging;
  using DORSAVEL.XCT.HAC.Project;
  using FunctionLibrary;
  using System;
  using System.Threading;
  using DorsavelGeneralDll = FunctionLibrary.DorsavelGeneralDll;

  /// <summary>
  /// Hardware status implementation code block
  /// periodically updates connection states, hardware events
  /// and the hardware state of the active device
  /// </summary>
  public class HardwareStatusThread
  {
    // device to check
    private IHardwareDevice activeDevice;
    private IHardwareAccess hwAccess;
    private Timer timerInstance;
    private Thread timerThread;
    private bool timerProcEntered = false;

    /// <summary>
    /// set the active device for status check
    /// </summary>
    public IHardwareDevice ActiveDevice
    {
      set
      {
        // Setting a device refreshes its hardware infos at once. Setting null only clears the
        // active device, so later ticks skip the per-device state update.
        activeDevice = value;
        if (value != null)
        {
          activeDevice.UpdateHardwareInfos();
        }
      }
      get { return activeDevice; }
    }

    public IHardwareAccess HWAccess
    {
      set { hwAccess = value; }
    }

    public HardwareStatusThread(IHardwareAccess access)
    {
      activeDevice = null;
      hwAccess = access;
      timerInstance = null;
      timerThread = null;
    }

    public virtual void StartPeriodicalUpdate()
    {
      StartTimer();
    }

    public void StopPeriodicalUpdate()
    {
      StopTimer();
    }

    private void StartTimer()
    {
      if (timerInstance != null)
      {
        return;
      }

      TimerCallback callback = new TimerCallback(TimerProc);
      // A due time of 0 fires the first tick immediately. After that the timer ticks every
      // UPDATE_RATE milliseconds, which is once per second at 1000.
      timerInstance = new Timer(callback, null, 0, ThreadConstants.UPDATE_RATE);
    }

    private void StopTimer()
    {
      if (timerInstance != null)
      {
        timerInstance.Dispose();
        timerInstance = null;
        timerThread = null;
      }
    }

    private void TimerProc(object stateInfo)
    {
      // Timer callbacks can overlap when a tick takes longer than the period. A tick that finds
      // the flag set returns without doing any work.
      if (this.timerProcEntered)
      {
        return;
      }

      try
      {
        this.timerProcEntered = true;
        ISynchronization synchronization = HardwareProxy.Hardware.Synchronization;
        using (SynchronizationWrapper sync = new SynchronizationWrapper(synchronization))
        {
          synchronization.TryPerformWorkerThreadAction(() => { TimerProcInternal(); }, false);
        }
      }
      catch (Exception)
      {
        // swallow exceptions, because they can not be displayed.
      }
      finally
      {
        // The flag is reset in finally, so a tick that throws does not block every later tick.
        this.timerProcEntered = false;
      }
    }

    private void TimerProcInternal()
    {
      // take care to initialize correct culture information in timer thread
      timerThread = Thread.CurrentThread;
      timerThread.CurrentCulture = DorsavelGeneralDll.CurrentCultureInfo;
      // The UI culture is given the same culture that was just set for formatting.
      timerThread.CurrentUICulture = timerThread.CurrentCulture;

      // The connection states are refreshed before the events, because UpdateHardwareEvents only
      // polls devices whose status is Connected.
      hwAccess.UpdateConnectionStates();
      hwAccess.UpdateHardwareEvents();

      if (activeDevice != null)
      {
        hwAccess.UpdateHardwareState(activeDevice);
      }
    }
  }
}
