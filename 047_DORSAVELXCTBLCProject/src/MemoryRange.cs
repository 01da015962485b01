/*
 * Describes an address range of Size bytes starting at Address. The setters flag the shared
 * modification controller only when a value really changes, and CoversRange tests whether another
 * range lies inside this one.
 */
using System;

using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    #region DORSAVEL.XCT.BLC.Project.MemoryRange Class Definition

    public class MemoryRange : Modifiable, IMemoryRange
    {

        public MemoryRange()
        {
            m_errorMessage = new HashSet<string>();

        }
        public MemoryRange(uint address, uint size)
        {
            m_Address = address;
            m_Size = size;
            m_errorMessage = new HashSet<string>();

        }

        #region IMemoryRange Interface

        public UInt32 Address
        {
            get
            {
                return m_Address;
            }
            set
            {
                if (m_Address != value)
                {
                    m_Address = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public UInt32 Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                if (m_Size != value)
                {
                    m_Size = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public ICollection<String> ErrorMessages
        {
            get
            {
                return m_errorMessage;
            }
        }

        /// <summary>
        /// Start inclusive, end exclusive, with size 0 testing a single address. Example: range
        /// 0x1000 with size 0x100 covers (0x10F0, 0x10) because 0x1100 &gt;= 0x1100, but not
        /// (0x10F0, 0x11).
        /// </summary>
        public bool CoversRange(UInt32 address, UInt32 size = 0U)
        {
            return
                (m_Address <= address) &&
                ((m_Address + m_Size) >= (address + size));
        }

        #endregion

        #region Private members

        private UInt32 m_Address;
        private UInt32 m_Size;
        /// <summary>
        /// A set, so each distinct message is held only once.
        /// </summary>
        private HashSet<string> m_errorMessage;

        #endregion
    }

    #endregion
}
