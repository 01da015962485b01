/*
 * Declares a settable collection of models for objects that hold several.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IModelListAssignment
    {
        ICollection<IModel> Models { get; set; }

    }
}
