/*
 * Gives process-wide access, through a lazily created single instance, to an
 * IDorsavelGeneralAccessWrapper. Its default forwards shared DLL and shared file path lookups to
 * DorsavelGeneralAccess, and the Access setter swaps in another implementation for every caller.
 */
namespace Dorsavel.ETKDevice
{
  public class EGAWrapperAccess
  {
    private EGAWrapperAccess()
    {
      Initialize();
    }

    private static EGAWrapperAccess instance;

    public static EGAWrapperAccess Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new EGAWrapperAccess();
        }
        return instance;
      }
    }

    private void Initialize()
    {
    }

    private IDorsavelGeneralAccessWrapper access = new DorsavelGeneralAccessWrapper();

    public IDorsavelGeneralAccessWrapper Access
    {
      get { return access; }
      set { access = value; }
    }

    private class DorsavelGeneralAccessWrapper : IDorsavelGeneralAccessWrapper
    {
      public string GetSharedDllPathFromRegistry(string dllName)
      {
        return Dorsavel.Base.Shared.DorsavelGeneralAccess.GetSharedDllPathFromRegistry(dllName);
      }

      public string GetDORSAVELSharedFilePath()
      {
        return Dorsavel.Base.Shared.DorsavelGeneralAccess.GetDORSAVELSharedFilePath();
      }
    }

  }
}
