namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// How a trace trigger fires: when its address is written, or when a value is written to it.
    /// </summary>
    public enum TraceTriggerMethod
    {
        byAddress,
        byValue
    }
}
