/*
 * Base contract for every trigger kind. It has a name, a settable 64-bit ID, the owning ITriggers,
 * and a set of IConfigRaster owners managed through AddOwner and RemoveOwner, with presence and
 * count queries.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface ITrigger : IModifiable
    {
        string Name { get; }
        
        ulong ID { get; set; }

        void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC);

        void AddOwner(IConfigRaster owner);

        void RemoveOwner(IConfigRaster owner);

        bool HasOwner { get; }

        int OwnerCount { get; }

        IConfigRaster Owner { get; }

        ITriggers Triggers { get; }
    }
}
