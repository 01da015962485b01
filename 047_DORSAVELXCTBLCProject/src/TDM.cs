/*
 * Holds the header and output addresses of a data table for one raster and copies them between the
 * object model and the exported XETK-specific raster element. Fill reads them from an existing
 * element during construction. The explicit interface setters change them and flag the object as
 * modified only when the value really changes. ExtractData writes them back out and takes the
 * output length from the active table version, which it reads through the parent chain.
 */
using DORSAVEL.XCT.ASC.Logging;

namespace DORSAVEL.XCT.BLC.Project
{
    internal class TDM : AcquisitionControlData, ITDM
    {
        /// <summary>
        /// Output length that is exported when the active version is 17.
        /// </summary>
        private const uint EVENT_CONFIG_HEADER_SIZE_TDM = 8;

        private ulong m_headerAddress;
        private ulong m_outputAddress;
        private uint m_outputLength;
        /// <summary>
        /// Starts true and changes only through the interface setter, and that setter does not mark
        /// the object modified.
        /// </summary>
        private bool isHeaderLocationValid = true;

        public TDM(IConfigRaster parent)
            : base(parent)
        {
            m_outputAddress = 0;
            m_outputLength = 0;
        }

        public TDM(IConfigRaster parent, RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB ohiDISTAB)
            : base(parent)
        {
            Fill(ohiDISTAB);
        }

        ulong ITDM.OutputAddress
        {
            get { return m_outputAddress; }
            set
            {
                if (m_outputAddress != value)
                {
                    m_outputAddress = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        uint ITDM.OutputLength
        {
            get { return m_outputLength; }
            set
            {
                if (m_outputLength != value)
                {
                    m_outputLength = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        ulong ITDM.HeaderAddress
        {
            get { return this.m_headerAddress; }
            set
            {
                if (m_headerAddress != value)
                {
                    m_headerAddress = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        bool ITDM.IsHeaderLocationValid
        {
            get { return this.isHeaderLocationValid; }
            set { this.isHeaderLocationValid = value; }
        }

        void IAcquisitionControlData.ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
            ohiXETK_SPECIFIC.QP_DISTAB = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB();
            ohiXETK_SPECIFIC.QP_DISTAB.ADDRESS = m_headerAddress;
            ohiXETK_SPECIFIC.QP_DISTAB.LENGTH = 0;
            ohiXETK_SPECIFIC.QP_DISTAB.OUTPUT_ADDRESS = m_outputAddress;
            // OUTPUT_LENGTH depends only on the active version, not on m_outputLength: version 17
            // gives 8 and any other version gives 0, while LENGTH above is always 0.
            if (GetActiveDistabVersion() == 17)
            {
                ohiXETK_SPECIFIC.QP_DISTAB.OUTPUT_LENGTH = EVENT_CONFIG_HEADER_SIZE_TDM;
            }
            else
            {
                ohiXETK_SPECIFIC.QP_DISTAB.OUTPUT_LENGTH = 0;
            }
        }

        /// <summary>
        /// Walks from the parent to the project raster, the raster collection and the project data.
        /// If any link or the configuration is null, it falls back to 17, so the exported output
        /// length is then 8.
        /// </summary>
        private uint GetActiveDistabVersion()
        {
            uint version = 17;
            if (_parent?.ProjectRaster?.ProjectRasters?.ProjectData?.DistabConfiguration != null)
            {
                version = _parent.ProjectRaster.ProjectRasters.ProjectData.DistabConfiguration.Version;
                return version;
            }

            return version;
        }

        /// <summary>
        /// A null element leaves all three values at 0.
        /// </summary>
        private void Fill(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB ohiDISTAB)
        {
            if (ohiDISTAB != null)
            {
                m_headerAddress = ohiDISTAB.ADDRESS;
                m_outputAddress = ohiDISTAB.OUTPUT_ADDRESS;
                m_outputLength = (uint)ohiDISTAB.OUTPUT_LENGTH;
            }
        }
    }
}
