namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;

    using FunctionLibrary;

    /// <summary>
    /// Carries the list of ISelectable items involved in a selection event.
    /// </summary>
    public interface ISelectionEventArgs
    {
        IList<ISelectable> Selections { get; }
    }
}
