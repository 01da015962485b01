/*
 * Declares the one member every modifiable object exposes: its read-only IModificationController.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IModifiable
    {                
        IModificationController                 ModificationController { get; }
    }
}
