/*
 * Gives an acquisition-control object modification tracking: the constructor creates a
 * ModificationController owned by this object, parents it to the given configuration raster, and
 * exposes it only through the explicit IModifiable implementation.
 */
using System.Windows;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    internal class AcquisitionControlData : IModifiable
    {
        protected readonly ModificationController m_modificationController = null;

        protected readonly IConfigRaster _parent;

        public AcquisitionControlData(IConfigRaster parent)
        {
            m_modificationController = new ModificationController();
            m_modificationController.Owner = this;
            m_modificationController.Parent = parent;
            _parent = parent;
        }


        #region IModifiable implementation

        IModificationController IModifiable.ModificationController { get { return m_modificationController; } }
        #endregion
    }

}
