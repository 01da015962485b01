/*
 * Holds the address and length of a table and of its output table as acquisition control data,
 * loading them from an OHI container node when one is given and writing them back into a new node
 * in ExtractData. The four location setters mark the shared modification controller only when the
 * stored value actually changes. The performance object and the two validity flags are replaced
 * without marking anything modified. Each constructor creates the CorePerformance object from this
 * instance.
 */
using DORSAVEL.XCT.ASC;
using DORSAVEL.XCT.ASC.Logging;
using System.Linq;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project {
    /// <summary>
    /// This class represents the acquisition control data "DISTAB" of the controller specific data.
    /// </summary>
    internal class DISTAB : AcquisitionControlData, IDISTAB {

        #region Fields

        private ulong m_address;

        private uint m_length;

        private ulong m_outputAddress;

        private uint m_outputLength;

        private ICorePerformance m_Performance;

        /// <summary>
        /// Both validity flags start as true, and this class changes them only through the
        /// interface setters below.
        /// </summary>
        private bool isTableLocationValid = true;
        private bool isOutputTableLocationValid = true;

        #endregion

        #region Worker

        /// <summary>
        /// Initializes a new instance of the <see cref="DISTAB" /> class.
        /// </summary>
        public DISTAB(IConfigRaster parent) : base(parent) {

            m_Performance = new CorePerformance(this);

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DISTAB" /> class.
        /// </summary>
        public DISTAB(IConfigRaster parent, RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB ohiDISTAB) : base(parent) {

            // Fill runs before the performance object is created, so CorePerformance receives an
            // instance whose fields already hold the container's values.
            Fill(ohiDISTAB);
            m_Performance = new CorePerformance(this);

        }

        #endregion

        #region Properties

        ulong IDISTAB.Address {
            get {
                return m_address;
            }
            set {
                // Comparing first means that assigning the current value again, for example 0x1000
                // over 0x1000, leaves the Modified flag untouched.
                if (m_address != value) {
                    m_address = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        uint IDISTAB.Length {
            get {
                return m_length;
            }
            set {
                if (m_length != value) {
                    m_length = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        ulong IDISTAB.OutputAddress {
            get {
                return m_outputAddress;
            }
            set {
                if (m_outputAddress != value) {
                    m_outputAddress = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        ICorePerformance IDISTAB.Performance {
            get {
                return m_Performance;
            }
            set {
                // Unlike the location setters, this one does not compare the values and never sets
                // Modified, so swapping the performance object does not count as a change.
                m_Performance = value;
            }
        }

        uint IDISTAB.OutputLength {
            get {
                return m_outputLength;
            }
            set {
                if (m_outputLength != value) {
                    m_outputLength = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// This property gets the flag isTableLocationValid.
        /// </summary>
        bool IDISTAB.IsTableLocationValid {
            get {
                return isTableLocationValid;
            }
            set {
                isTableLocationValid = value;
            }
        }

        /// <summary>
        /// This property gets the flag isOutputTableLocationValid.
        /// </summary>
        bool IDISTAB.IsOutputTableLocationValid {
            get {
                return isOutputTableLocationValid;
            }
            set {
                isOutputTableLocationValid = value;
            }
        }

        #endregion

        #region Implementations of interfaces

        /// <summary>
        /// Extracts the configuration data from the object and pass it to ETK Utility layer via the OHI.
        /// </summary>
        /// <param name="ohiXETK_SPECIFIC">The XETK specific OHI container.</param>
        void IAcquisitionControlData.ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC) {

            // A fresh node is assigned, replacing any QP_DISTAB node the container already held;
            // only these four values are written into it.
            ohiXETK_SPECIFIC.QP_DISTAB = new RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB();
            ohiXETK_SPECIFIC.QP_DISTAB.ADDRESS          = m_address;
            ohiXETK_SPECIFIC.QP_DISTAB.LENGTH           = m_length;
            ohiXETK_SPECIFIC.QP_DISTAB.OUTPUT_ADDRESS   = m_outputAddress;
            ohiXETK_SPECIFIC.QP_DISTAB.OUTPUT_LENGTH    = m_outputLength;

        }

        private void Fill(RASTERSRASTERQP_BLOBETK_XETK_SPECIFICQP_DISTAB ohiDISTAB) {

            // With a null node nothing is copied, so the address and length fields keep their
            // default of zero.
            if (ohiDISTAB != null)
            {
                m_address           = ohiDISTAB.ADDRESS;
                // The explicit cast converts the container's length value to the uint type of the
                // field; the output length below is converted the same way.
                m_length            = (uint)ohiDISTAB.LENGTH;
                m_outputAddress     = ohiDISTAB.OUTPUT_ADDRESS;
                m_outputLength      = (uint)ohiDISTAB.OUTPUT_LENGTH;
            }

        }

        #endregion

    }

}
