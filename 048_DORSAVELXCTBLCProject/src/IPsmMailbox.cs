/*
 * Declares the page switch mailbox: a version and the addresses the existing comments tie to
 * versions, one start address or separate config and result slot bounds.
 */
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IPsmMailbox
    {
        EMailboxVersion Version { get; set; }

        // version 13 only
        ulong           StartAddress { get; set; }

        // version 20 only
        ulong           ConfigSlotStartAddress { get; set; }
        /// <summary>
        /// Each slot has its own start and end address, all 64-bit and settable.
        /// </summary>
        ulong           ConfigSlotEndAddress { get; set; }
        ulong           ResultSlotStartAddress { get; set; }
        ulong           ResultSlotEndAddress { get; set; }
    }
}
