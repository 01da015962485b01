using Dorsavel.Base.Shared;
using Dorsavel.TargetServer.MarshalCom;
using System;
using System.Runtime.InteropServices;

namespace Dorsavel.ETKDevice
{
  /// <summary>
  /// Hands a data model to the XETK driver through a Target Server channel.
  /// </summary>
  public class DataManagement
  {
    /// <summary>
    /// XETK Data management function group number
    /// </summary>
    public const uint DM = 0x100;

    /// <summary>
    /// Async service
    /// </summary>
    public const uint DM_SET_DATA_MODEL = 0x101;

    /// <summary>
    /// Async service
    /// </summary>
    public const uint DM_DELETE_DATA_MODEL = 0x102;

    private ITSIChannel TgtClientChannel;
    private ITSIAsap1bDevice Tgtdevice;

    #region External API for COM object instantiation

    [Flags]
    private enum CLSCTX : uint
    {
      CLSCTX_INPROC_SERVER = 0x1,// DLL/DCOM in-process
      CLSCTX_LOCAL_SERVER = 0x4,
    }

    [DllImport("ole32.dll", EntryPoint = "CoCreateInstance", ExactSpelling = true, PreserveSig = false)]
    [return: MarshalAs(UnmanagedType.Interface)]
    private static extern object CoCreateInstance([In, MarshalAs(UnmanagedType.LPStruct)] Guid rclsid, [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, CLSCTX dwClsContext, [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid);

    #endregion External API for COM object instantiation

    public DataManagement(string tempPath)
    {
    }

    /// <summary>
    /// Common subfunction in external service functions that sets up the target server communication needed to handle an XETK driver device
    /// </summary>
    private void CreateDriverAccess(string DataId, ref bool clientChannelCreated, string iniFile)
    {
      //
      // Create asap1b driver access via target server
      //
      Logger.LogInfo("Creating XETK asap1b driver access via a Target Server channel.");
      TgtClientChannel = new TSIChannelClass();
      Logger.LogInfo("Target Server Communication: Target Server channel created.");
      TgtClientChannel.createCommunicationChannel("XETK");
      // Set right after the channel exists, so the caller closes it if a later step throws.
      clientChannelCreated = true;
      Logger.LogInfo("Target Server Communication: Communication channel 'XETK' created.");
      Tgtdevice = TgtClientChannel.createAsap1bDevice("a1b_xetk.dll", iniFile);
      ((ITSDeviceDescription)Tgtdevice.getDescription()).setName(DataId);
      Logger.LogInfo("Target Server Communication: Loaded 'a1b_XETK.dll' via the communication channel.");
      Logger.LogInfo("XETK asap1b driver access successfully created.");
    }

    /// <summary>
    /// Helps copying a source into a destination byte buffer
    /// </summary>
    private void CopyBuffer(byte[] source, byte[] destination, ref int index)
    {
      // Index advances past the copied bytes, so repeated calls append. Destination must have room
      // from index on, or an IndexOutOfRangeException is thrown.
      for (int i = 0; i < source.Length; ++i)
      {
        destination[index] = source[i];
        index++;
      }
    }

    /// <summary>
    /// Generic static pseudo service which allows sending data to data management
    /// </summary>
    /// <param name="input">Data model for setting or Data Id for deleting</param>
    /// <param name="output">Always empty</param>
    private void GeneralService(ref byte[] input, ref byte[] output)
    {
    }

    private void DeprecatedSetDataModel(string DataId, string DataModel)
    {
      // Drops references left from an earlier transfer.
      Clear();
      Logger.LogInfo("Sending the A2L data model to the driver via the Target Server!");
      bool TgtClientChannelCreated = false;
      try
      {
        CreateDriverAccess(DataId, ref TgtClientChannelCreated, "");
        // One byte per character. Convert.ToByte throws OverflowException for characters above
        // 255.
        byte[] Data = new byte[DataModel.Length];
        for (int i = 0; i < DataModel.Length; i++)
        {
          Data[i] = Convert.ToByte(DataModel[i]);
        }
        ((ITSAsap1bBlob)Tgtdevice.getTPBlob()).addBytes(Data);
        Logger.LogInfo("Target Server Communication: TP_BLOB data added.");
        // The device instance is only created so the driver receives the TP blob, then deleted at
        // once; the channel is closed last.
        Tgtdevice.createOnTS();
        Logger.LogInfo("Target Server Communication: Dummy device instance created.");
        Tgtdevice.deleteOnTS();
        Logger.LogInfo("Target Server Communication: Dummy device instance deleted again.");
        TgtClientChannel.closeCommunicationChannel();
        Logger.LogInfo("Target Server Communication: Communication channel closed.");
        Logger.LogInfo("A2L data transfer succeeded!");
      }
      catch (Exception exception)
      {
        Logger.LogError("A2L data transfer FAILED!");
        Logger.LogException(exception);
        // The channel is only closed if CreateDriverAccess got far enough to open it.
        if (TgtClientChannelCreated)
        {
          TgtClientChannel.closeCommunicationChannel();
        }
        Clear();
        throw exception;
      }
    }

    private void SetDataModelViaGeneralService(string dataId, string dataModel)
    {
    }

    private void SetDataModelViaFile(string dataId, string modelData)
    {
    }

    /// <summary>
    /// Copies the content of a string into a binary array and uses the XETK 
    /// specific data management service to transfer the model to XETK. 
    /// </summary>
    /// <param name="DataId">DataId is used by xetk to identify an datamodel on the device</param>
    /// <param name="DataModel">DataModel string is the (binary) datamodel. 
    /// The datamodel string could be received from CreateAsap1bDeviceModelsXETK, 
    /// wich combines all model data gererated by Hotlist and HWC</param>
    public virtual void SetDataModel(string dataId, string dataModel)
    {
      // Virtual, so a derived class can replace the transfer path.
      DeprecatedSetDataModel(dataId, dataModel);
    }

    /// <summary>
    /// Deletes a data model identified by a given DataId (or GUID) from XETK
    /// </summary>
    /// <param name="DataId">DataId is used by xetk to identify an datamodel on the device</param>
    public void DeleteDataModel(string dataId)
    {
    }

    /// <summary>
    /// Receives the TP BLOB additions from this channel.
    /// The \a XETK_DM_SET_DATA_MODEL 2 service needs to be called before to add some TP BLOB data.
    /// </summary>
    /// <returns>The OID chain the driver has read from the TP BLOB</returns>
    public string GetTpBlobAdditions()
    {
      return "";
    }

    /// <summary>
    /// Clears the XETK Asap1bDevice instance
    /// </summary>
    public void Clear()
    {
      // Only drops the references; it does not close the channel.
      Tgtdevice = null;
      TgtClientChannel = null;
    }

    ~DataManagement()
    {
      Clear();
    }
  }
}
