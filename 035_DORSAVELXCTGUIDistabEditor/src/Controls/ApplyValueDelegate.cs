namespace DORSAVEL.XCT.GUI.DistabEditor.Controls
{
    /// <summary>
    /// Applies the content of a grid cell (row, column) to the DISTAB17 settings; returns the text
    /// to show again when the value is rejected, else null.
    /// </summary>
    internal delegate string ApplyValueDelegate(int index, int col, string value);
}
