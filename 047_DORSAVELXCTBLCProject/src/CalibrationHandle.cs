/*
 * Holds one calibration handle's name, handle number, original and alternative original addresses,
 * size, emulated address, usage and status. It reports edits through its own
 * ModificationController, which has this handle as owner and the owning CalibrationHandles
 * collection as parent. Public setters flag the controller as modified only when the new value
 * differs from the stored one. The ...Internal setters and SetSizeInternal write the field without
 * raising the flag. Reset puts the emulated address back to its initial value and may turn a
 * detached handle into a dynamic one.
 */
using DORSAVEL.XCT.BLC.Model;
namespace DORSAVEL.XCT.BLC.Project
{
  public class CalibrationHandle : ICalibrationHandle, IModifiable
  {
    #region attributes
    private string name;
    private uint handle;
    private ulong originalAddress;
    private ulong originalAddressAlternative;
    private uint size = 0;
    private ulong emulatedAddress;
    private CalibrationHandleUsage usage;
    private CalibrationHandleStatus status;
    /// <summary>
    /// Owning collection; ResetInternal reads its SupportsDynamicHandles, so it must be set before
    /// a Detached handle is reset.
    /// </summary>
    private CalibrationHandles _calibrationHandles;
    private ModificationController modificationController;
    #endregion attributes

    #region constructors
    /// <summary>
    /// Starts both the emulated address and the alternative original address at 0xFFFFFFFF, the
    /// same value ResetInternal writes back to the emulated address, and wires the controller to
    /// this handle and to the collection.
    /// </summary>
    public CalibrationHandle(CalibrationHandles calibrationHandles)
    {
      _calibrationHandles = calibrationHandles;

      emulatedAddress = 0xFFFFFFFFUL;

      modificationController = new ModificationController();
      modificationController.Owner = this;
      modificationController.Parent = _calibrationHandles;
      originalAddressAlternative = 0xFFFFFFFFUL;
    }
    #endregion constructors

    #region properties
    public IModifiable Parent
    {
      get
      {
        return _calibrationHandles;
      }
      set
      {
        // Because of the as cast, assigning an IModifiable that is not a CalibrationHandles stores
        // null.
        if (_calibrationHandles != value)
        {
          _calibrationHandles = value as CalibrationHandles;
        }
      }
    }

    /// <summary>
    /// Name, Handle, OriginalAddress, Size, EmulatedAddress and Usage share one pattern: assigning
    /// an equal value does nothing, while a different value is stored and Modified is set to true.
    /// </summary>
    public string Name
    {
      get { return name; }
      set
      {
        if (name != value)
        {
          name = value;
          ModificationController.Modified = true;
        }
      }
    }
    /// <summary>
    /// Writes the field directly, with no equality check and no modified flag.
    /// </summary>
    public string NameInternal { set { name = value; } }
    public uint Handle
    {
      get { return handle; }
      set
      {
        if (handle != value)
        {
          handle = value;
          ModificationController.Modified = true;
        }
      }
    }
    public uint HandleInternal { set { handle = value; } }
    public ulong OriginalAddress
    {
      get
      {
        return originalAddress;
      }
      set
      {
        if (originalAddress != value)
        {
          originalAddress = value;
          ModificationController.Modified = true;
        }
      }
    }
    public ulong OriginalAddressAlternative
    {
      get { return originalAddressAlternative; }
      set
      {
        if (originalAddressAlternative != value)
        {
          originalAddressAlternative = value;
          modificationController.Modified = true;
        }
      }
    }
    public ulong OriginalAddressAlternativeInternal { set { originalAddressAlternative = value; } }
    public ulong OriginalAddressInternal { set { originalAddress = value; } }
    public uint Size
    {
      get
      {
        return size;
      }
      set
      {
        if (size != value)
        {
          size = value;
          ModificationController.Modified = true;
        }
      }
    }
    public void SetSizeInternal(uint value)
    {
      size = value;
    }
    public ulong EmulatedAddress
    {
      get
      {
        return emulatedAddress;
      }
      set
      {
        if (emulatedAddress != value)
        {
          emulatedAddress = value;
          ModificationController.Modified = true;
        }
      }
    }
    public ulong EmulatedAddressInternal { set { emulatedAddress = value; } }
    public CalibrationHandleUsage Usage
    {
      get
      {
        return usage;
      }
      set
      {
        if (usage != value)
        {
          usage = value;
          ModificationController.Modified = true;
        }
      }
    }
    public CalibrationHandleUsage UsageInternal { set { usage = value; } }
    /// <summary>
    /// Status is the only public setter here that never sets Modified, so a status change does not
    /// mark the handle as edited.
    /// </summary>
    public CalibrationHandleStatus Status
    {
      get
      {
        return status;
      }
      set
      {
        status = value;
      }
    }
    #endregion properties

    #region methods
    public void Reset()
    {
      // Always raises Modified, even when the reset changes no value.
      ResetInternal(true);
    }
    public void ResetInternal(bool raiseModified)
    {
      // The emulated address is reset on every call, whatever its current value.
      emulatedAddress = 0xFFFFFFFFUL;
      // Usage changes only for a Detached handle in a collection that supports dynamic handles;
      // for example, a Detached handle in a collection without that support stays Detached. The &&
      // short-circuit means the collection is only read when usage is Detached.
      if (usage == CalibrationHandleUsage.Detached &&
        _calibrationHandles.SupportsDynamicHandles)
      {
        usage = CalibrationHandleUsage.Dynamic;
      }

      // Passing false resets the values without flagging the handle as modified.
      if (raiseModified)
      {
        modificationController.Modified = true;
      }
    }
    #endregion methods

    #region IModifiable
    public IModificationController ModificationController { get { return modificationController; } }
    #endregion IModifiable
  }
}
