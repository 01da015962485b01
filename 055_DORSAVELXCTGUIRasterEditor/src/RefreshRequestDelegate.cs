namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Raised by a dynamic property that asks the property grid to rebuild its rows.
    /// </summary>
    public delegate void RefreshRequestDelegate();
}
