/*
 * Ties selectable objects to a selection controller. The controller holds owner and parent links,
 * a selected flag and the current list of selections. It also provides begin and end calls around
 * a selection and a method that raises the change event explicitly.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;

    /// <summary>
    /// The handler receives the ISelectable sender and the same selection list type that
    /// ISelectionEventArgs exposes.
    /// </summary>
    public delegate void SelectionEventHandler(ISelectable sender, ISelectionEventArgs e);

    public interface ISelectable
    {
        ISelectionController SelectionController { get; }
    }

    public interface ISelectionController
    {
        event SelectionEventHandler OnSelectedChangedEventHandler;

        ISelectable Owner { get; set; }

        ISelectable Parent { get; set; }

        bool Selected { get; set; }

        IList<ISelectable> Selections { get; }

        void BeginSelection();

        void EndSelection();

        void RaiseSelectedChangedEvent();
    }
}
