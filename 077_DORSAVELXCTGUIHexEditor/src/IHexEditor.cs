using System.Windows.Forms;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.HexEditor
{
    /// <summary>
    /// The hex editor window on the memory of a device (SAF XCT.GUI.HexEditor).
    /// </summary>
    public interface IHexEditor
    {
        DialogResult ShowDialog(IDevice device);
    }
}
