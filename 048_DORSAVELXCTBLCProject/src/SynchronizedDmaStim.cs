/*
 * Declares the bypass method kinds, where SynchronizedDmaStim aliases SyncDmaStim (0). It also
 * declares a DMA stim bypass method with a mailbox address and a property holding that address's
 * key name.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public enum SupportedBypassMethods
    {
        SyncDmaStim,
        SynchronizedDmaStim = SyncDmaStim,
    }

    public interface ISynchronizedDmaStim : IConcreteBypassMethod, IModifiable
    {
        string MAILBOX_ADDRESS_KEY { get; }

        ulong MailboxAddress { get; set; }
    }
}
