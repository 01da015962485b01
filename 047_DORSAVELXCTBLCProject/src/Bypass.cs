
namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Class for Bypass related services
    /// </summary>
    class Bypass : IBypass, IModifiable
    {
        #region Constant and Fields
        /// <summary>
        /// Controller tracking modifications of this object.
        /// </summary>
        private readonly ModificationController m_modificationController;

        /// <summary>
        /// Output address.
        /// </summary>
        private ulong m_outputAddress;

        /// <summary>
        /// Output length.
        /// </summary>
        private uint m_outputLength;

        /// <summary>
        /// boolean flag to indicate whether output table location is not in overlapped state.
        /// </summary>
        private bool isOutputTableLocationValid = true;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of Bypass class
        /// </summary>
        public Bypass()
        {
            this.m_modificationController = new ModificationController();
            // The controller reports this instance as the owner of the modifications it tracks.
            m_modificationController.Owner = this;
        }

        /// <summary>
        /// Constructor used to fill the bypass information from the ETK file.
        /// </summary>
        /// <param name="ohiBYPASS">ETK ohi</param>
        public Bypass(global::RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS ohiBYPASS)
        {
            m_modificationController = new ModificationController();
            // The owner is assigned before Fill runs, so the controller already refers to this
            // object while the values are loaded.
            m_modificationController.Owner = this;
            // Fill copies ADDRESS and LENGTH through the interface setters. LENGTH is cast to
            // uint, which in the default unchecked context keeps only the low 32 bits of a wider
            // value.
            this.Fill(ohiBYPASS);
        }
        #endregion

        #region IBypass Members

        /// <summary>
        /// Gets or Sets the output address.
        /// </summary>
        ulong IBypass.OutputAddress
        {
            get
            {
                return m_outputAddress;
            }
            set
            {
                // The setter stores the value without going through the modification controller.
                m_outputAddress = value;
            }
        }

        /// <summary>
        /// Gets or Sets the output length.
        /// </summary>
        uint IBypass.OutputLength
        {
            get
            {
                return m_outputLength;
            }
            set
            {
                m_outputLength = value;
            }
        }

        /// <summary>
        /// Gets or Sets the isOutputTableLocationValid.
        /// </summary>
        bool IBypass.IsOutputTableLocationValid
        {
            get
            {
                return isOutputTableLocationValid;
            }
            set
            {
                // Stays true unless set otherwise; it is neither read from nor written into the
                // device description.
                isOutputTableLocationValid = value;
            }
        }

        /// <summary>
        /// Clean up the BYPASS specific ohi.
        /// </summary>
        /// <param name="ohiXETK_SPECIFIC">ETK_SPECIFIC ohi</param>
        void IBypass.ExtractData(global::RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
            // Replaces any existing BYPASS node with a fresh one, so only ADDRESS and LENGTH
            // written below reach the description; other values the old node held are dropped.
            ohiXETK_SPECIFIC.BYPASS = new global::RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS();
            // The members are explicit interface implementations, so they are reached through an
            // IBypass cast.
            ohiXETK_SPECIFIC.BYPASS.ADDRESS = ((IBypass)this).OutputAddress;
            ohiXETK_SPECIFIC.BYPASS.LENGTH = ((IBypass)this).OutputLength;
        }

        #endregion

        #region IModifiable Members

        /// <summary>
        /// Gets the modification controller.
        /// </summary>
        IModificationController IModifiable.ModificationController
        {
            get
            {
                // Returns the same controller for the whole life of this object.
                return m_modificationController;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// To fill the bypass information from the ETK file.
        /// </summary>
        /// <param name="ohiBYPASS">ETK ohi</param>
        private void Fill(global::RASTERSRASTERQP_BLOBETK_XETK_SPECIFICBYPASS ohiBYPASS)
        {
            ((IBypass)this).OutputAddress = ohiBYPASS.ADDRESS;
            ((IBypass)this).OutputLength = (uint)ohiBYPASS.LENGTH;
        }

        #endregion
    }
}
