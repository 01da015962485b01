using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.UIP.Tabbing
{
    /// <summary>
    /// Opens and closes the configuration views of the main window (SAF XCT.UIP.TabbingManager).
    /// </summary>
    public interface ITabbingManager
    {
        void Open(IConfiguration pConfig);

        void Close(IConfiguration pConfig);
    }
}
