using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Handles the selection state of an <see cref="ISelectable"/> and forwards
    /// selection changes to its parent.
    /// </summary>
	public class SelectionController : ISelectionController
	{
        /// <summary>
        /// The nesting depth of running selection operations.
        /// </summary>
        private int m_iSelection;

        /// <summary>
        /// The object whose selection is handled.
        /// </summary>
        private ISelectable m_pOwner;

        /// <summary>
        /// The parent which receives the selection changes.
        /// </summary>
        private ISelectable m_pParent;

        /// <summary>
        /// The selection state of the owner.
        /// </summary>
        private bool   m_bSelected;

        /// <summary>
        /// Whether a selection change is pending until the selection operation ends.
        /// </summary>
        private bool   m_bSelectedChangedEvent;

        /// <summary>
        /// The collected selected objects.
        /// </summary>
        private List<ISelectable> m_pSelections;

        /// <summary>
        /// Raised when the selection has changed.
        /// </summary>
        public event SelectionEventHandler OnSelectedChangedEventHandler;

        /// <summary>
        /// Initializes the Object
        /// </summary>
        public SelectionController()
        {
            // A depth of zero means no selection operation is running, so a change to Selected is
            // raised at once.
            m_iSelection = 0;
            m_pOwner = null;
            m_pParent = null;
            m_bSelected = false;
            m_bSelectedChangedEvent = false;
            m_pSelections = new List<ISelectable>();
        }

        /// <summary>
        /// Gets or sets the object whose selection is handled.
        /// </summary>
        public ISelectable Owner
        {
            get
            {
                return m_pOwner;
            }
            set
            {
                m_pOwner = value;
            }
        }

        /// <summary>
        /// Gets or sets the parent which receives the selection changes.
        /// </summary>
        public ISelectable Parent
        {
            get
            {
                return m_pParent;
            }
            set
            {
                m_pParent = value;
            }
        }

        /// <summary>
        /// Gets or sets the selection state of the owner.
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_bSelected;
            }
            set
            {
                // Only a real change counts. Setting the same value again neither collects the
                // owner nor raises an event.
                if ( m_bSelected != value )
                {
                    m_bSelected = value;
                    // Inside a BeginSelection/EndSelection bracket the event is deferred and
                    // raised once by the outermost EndSelection, however many changes occurred.
                    if ( m_iSelection <= 0 )
                    {
                        AddSelection();
                        RaiseSelectedChangedEvent();
                    }
                    else
                    {
                        m_bSelectedChangedEvent = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt den Wert der Eigenschaft Selections zurück.
        /// </summary>
        public IList<ISelectable> Selections
        {
            get { return m_pSelections; }
        }

        /// <summary>
        /// Starts a selection operation.
        /// </summary>
        public void BeginSelection()
        {
            // Calls may nest. Each BeginSelection needs a matching EndSelection, or pending events
            // are never raised.
            m_iSelection++;
        }

        /// <summary>
        /// Ends a selection operation and raises a pending selection change.
        /// </summary>
        public void EndSelection()
        {
            m_iSelection--;

            // The pending change is raised only when the depth is back at zero or below. Surplus
            // EndSelection calls drive the depth negative, and later changes are then raised at
            // once.
            if ( m_iSelection <= 0 )
            {
                if ( m_bSelectedChangedEvent )
                {
                    m_bSelectedChangedEvent = false;
                    AddSelection();
                    RaiseSelectedChangedEvent();
                }
            }
        }

        /// <summary>
        /// Adds the owner to the collected selections.
        /// </summary>
        private void AddSelection()
        {

            if ( m_pSelections != null && m_pOwner != null )
            { // add items
                // Prevents duplicates when the same owner is selected repeatedly before the event
                // is raised.
                if ( !m_pSelections.Contains( m_pOwner ) )
                    m_pSelections.Add( m_pOwner );
            }
        }

        /// <summary>
        /// Raises the selection change for the collected selections and forwards them to the parent.
        /// </summary>
        public void RaiseSelectedChangedEvent()
        {
            // Raises the depth while forwarding, so selection changes made by handlers or by
            // parents are deferred instead of re-entering immediately.
            BeginSelection();

                // With nothing collected, no event is raised and nothing goes to the parent.
                if ( m_pOwner != null && m_pSelections != null && m_pSelections.Count > 0 )
				{
                OnSelectedChanged(m_pOwner, new SelectionEventArgs(m_pSelections));

				if ( m_pParent != null )
					{
					if ( m_pParent.SelectionController != null &&
						 m_pParent.SelectionController.Selections != null )
					{
						// Merges the child's selections into the parent's list without duplicates,
						// so a chain of parents builds up the full set at the top level.
						foreach ( ISelectable selectable in m_pSelections )
						{
							if (!m_pParent.SelectionController.Selections.Contains(selectable))
							{
								m_pParent.SelectionController.Selections.Add(selectable); // build up selection list at receiving ctrl
							}
						}
					 // Bubbles up recursively. Each level raises its own event and then clears its
					 // list.
					 m_pParent.SelectionController.RaiseSelectedChangedEvent( );
					}
				}
                // Clears only when something was raised. The SelectionEventArgs shares this list,
                // so a handler that keeps it will see it emptied.
                m_pSelections.Clear();
            }
			
            // Matches the BeginSelection above. If a handler set Selected during raising, the
            // pending event fires here.
            EndSelection( );
        
        }

        /// <summary>
        /// Handler exceptions are logged and swallowed, so a failing subscriber never stops the
        /// forwarding to the parent.
        /// </summary>
        protected virtual void OnSelectedChanged(ISelectable sender, ISelectionEventArgs e)
        {
            try
            {
                if (OnSelectedChangedEventHandler != null)
                {
                    OnSelectedChangedEventHandler(sender, e);
                }
            }
            catch (Exception err)
            {
                ServiceProxy.Logging.AddEntry(err);
            }
        }
	}

}
