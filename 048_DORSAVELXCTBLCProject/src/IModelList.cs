/*
 * Declares a collection of IModel with two factory methods that take an identifier, lookup by
 * identifier, a Clear overload with a disposing flag, and an array snapshot.
 */
using System.Collections;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IModelList : ICollection<IModel>, IModifiable, IWorkspaceAssignment
    {
        IModel Create(string identifier);
        IModel New(string identifier);
        IModel Find(string identifier);

        void Clear(bool bDisposing);
        /// <summary>
        /// Array form for callers that need a copy indexed by position.
        /// </summary>
        IModel[] ToArray();
    }
   
}
