/*
 * Declares a model: an identified, modifiable, selectable workspace object exposing its Model-side
 * IModelData read-only.
 */
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IModel : IIdentifiable, IModifiable, ISelectable, IWorkspaceAssignment
    {
        IModelData                  ModelData { get; }
    }
}
