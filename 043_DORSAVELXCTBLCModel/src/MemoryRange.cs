/*
 * Holds a 32-bit start address and size for one memory range; both start at zero, and the setters
 * store any uint value with no check against each other or any range.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public class MemoryRange : IMemoryRange
    {
        private uint m_Address; 
        private uint m_Size;

        public MemoryRange()
        {
            // empty initialisation
        }

        public uint Address
        {
            set
            {
                if (m_Address != value)
                    m_Address = value;
            }
            get
            {
                return m_Address;
            }
        }

        public uint Size
        {
            set
            {
                if (m_Size != value)
                    m_Size = value;
            }
            get
            {
                return m_Size;
            }
        }
    }
}
