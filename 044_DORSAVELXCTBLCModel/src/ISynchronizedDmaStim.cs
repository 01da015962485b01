using System;
namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Synchronized DMA STIM support.
    /// </summary>
    public interface ISynchronizedDmaStim
    {
        /// <summary>
        /// Availability
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Mailboxaddress default
        /// </summary>
        UInt64 MailboxAddressDefault { get; }
    }
}
