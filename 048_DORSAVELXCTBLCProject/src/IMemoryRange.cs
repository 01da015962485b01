/*
 * Declares a memory range with 32-bit address and size, error messages, and a test of whether it
 * covers an address and size.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IMemoryRange : IModifiable
    {
        uint Address { get; set; }
        uint Size { get; set; }

        ICollection<string> ErrorMessages { get; }

        /// <summary>
        /// size is optional and defaults to 0 when only an address is passed.
        /// </summary>
        bool CoversRange(uint address, uint size = 0);
    }
}
