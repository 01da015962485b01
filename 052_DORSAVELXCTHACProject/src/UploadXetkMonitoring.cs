namespace DORSAVEL.XCT.HAC.Project
{
    /// <summary>
    /// The XETK monitoring memory area and its last read content; supported once an area is set.
    /// </summary>
    public class UploadXetkMonitoring : IUploadXetkMonitoring
    {
        public bool IsFeatureSupported
        {
            get { return Size > 0; }
        }

        public EAddressSpace AddressSpace { get; private set; }
        public EMemoryPage MemoryPage { get; private set; }
        public uint Address { get; private set; }
        public uint Size { get; private set; }
        public byte[] Buffer { get; set; }

        public void Initialize(EAddressSpace space, EMemoryPage page, uint address, uint size)
        {
            AddressSpace = space;
            MemoryPage = page;
            Address = address;
            Size = size;
            Buffer = null;
        }
    }
}
