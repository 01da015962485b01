using System;
using System.Runtime.InteropServices;

namespace FunctionLibrary
{
  /// <summary>
  /// Runs the DLL's DllRegisterServer export. Any load failure maps to FileNotFound. Only an
  /// exception thrown by the call or a failure code returned by it maps to RegistrationFailed.
  /// </summary>
  public static class COMSupport
  {
    [DllImport("kernel32")]
    static extern IntPtr LoadLibrary(string filename);

    [DllImport("kernel32")]
    static extern bool FreeLibrary(IntPtr handle);

    [DllImport("kernel32")]
    static extern IntPtr GetProcAddress(IntPtr handle, string procedure);

    public static RegistrationResult RegisterInprocServer(string filename)
    {
      IntPtr handle = LoadLibrary(filename);
      if (handle == IntPtr.Zero)
      {
        return RegistrationResult.FileNotFound;
      }

      IntPtr functionAddress = GetProcAddress(handle, "DllRegisterServer");
      if (functionAddress == IntPtr.Zero)
      {
        FreeLibrary(handle);
        return RegistrationResult.FileNoCOMServer;
      }

      RegistrationResult result = RegistrationResult.RegistrationOK;
      try
      {
        object miRegFunction = Marshal.GetDelegateForFunctionPointer(
                                 functionAddress, typeof(DllRegisterServer));
        int hr = ((DllRegisterServer)(miRegFunction))();
        if (hr < 0)
        {
          result = RegistrationResult.RegistrationFailed;
        }
      }
      catch (Exception)
      {
        result = RegistrationResult.RegistrationFailed;
      }

      // The module is released whether or not registration succeeded.
      FreeLibrary(handle);
      return result;
    }
    private delegate int DllRegisterServer();
  }
}
