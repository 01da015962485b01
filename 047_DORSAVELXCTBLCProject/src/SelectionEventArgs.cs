using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Provides data for the SelectionEventArgs eventhandler.
    /// </summary>
	public class SelectionEventArgs : EventArgs, ISelectionEventArgs
	{
        /// <summary>
        /// The <see cref="IList{ISelectable}"/> which contains the each selected object.
        /// </summary>
	    protected IList<ISelectable> m_pSelections;
	
        /// <summary>
        /// Get / sets the <see cref="IList{ISelectable}"/> which contains the each selected object.
        /// </summary>
        /// <value>The <see cref="IList{ISelectable}"/> which specifies the selections.</value>
        public IList<ISelectable> Selections
        {
            // Returns the list passed in, not a copy. Handlers that change it change the caller's
            // list too.
            get { return m_pSelections; }
            set { m_pSelections = value; }
        }

        /// <summary>
        /// Initializes the object and sets the parameter into the messge location.
        /// </summary>
        /// <param name="m">The <see cref="IList{ISelectable}"/> which contains the each selected object.</param>
        public SelectionEventArgs( IList<ISelectable> m )
        {
            // Keeps the reference as given. SelectionController passes its own list, which it
            // clears after raising, so handlers must not keep this list beyond the call.
            m_pSelections = m;
        }
    }
}
