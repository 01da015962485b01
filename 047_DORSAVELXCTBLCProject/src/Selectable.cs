namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// This class implements the <see cref="ISelectable"/>-interface
    /// in order to hanle selecttion.
    /// </summary>
	public class Selectable : ISelectable
	{
        /// <summary>
        /// The interally used <see cref="ISelectionController"/>.
        /// </summary>
        private ISelectionController m_pSelectionController;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        public Selectable()
        {
            // Every selectable owns its own controller. The owner is set right away so that
            // AddSelection can collect this object.
            m_pSelectionController = new SelectionController( );
            m_pSelectionController.Owner = this;
        }
		
        /// <summary>
        /// Retruns the <see cref="ISelectionController"/> object which is responsible
        /// for the selection handling of the object.
        /// </summary>
        public ISelectionController SelectionController
        {
            get { return m_pSelectionController; }
        }
    }
}
