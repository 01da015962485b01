namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Hardware-info keys that only a dual-model ETK reports (brand id and driver version). They
    /// lie above the keys the hardware access gives every device.
    /// </summary>
    public enum EXetkHwInfo
    {
        EXetkHwInfo_BrandId       = 20,
        EXetkHwInfo_DriverVersion = 21
    }
}
