/*
 * Declares event data exposing the list of modifiables involved in a modification.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IModificationEventArgs
    {             
        IList<IModifiable>                      Modifications { get; }
    }
}
