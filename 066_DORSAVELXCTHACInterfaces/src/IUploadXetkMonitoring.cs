namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// The XETK monitoring memory area read with every hardware state update.
    /// </summary>
    public interface IUploadXetkMonitoring
    {
        bool IsFeatureSupported { get; }
        EAddressSpace AddressSpace { get; }
        EMemoryPage MemoryPage { get; }
        uint Address { get; }
        uint Size { get; }
        byte[] Buffer { get; set; }

        void Initialize(EAddressSpace space, EMemoryPage page, uint address, uint size);
    }
}
