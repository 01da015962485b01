using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{

    /// <summary>Implementation of IEcuEventList interface to specify the shared memory area for simulator event blob .</summary>
    public class EcuEventList : Modifiable, IEcuEventList
    {
        private ulong startAddress;

        /// <summary>Initializes a new instance of the <see cref="T:EcuEventList"/> class.</summary>
        public EcuEventList(IModifiable parent)
        {
            this.ModificationController.Parent = parent;
            this.ModificationController.Owner = this;
        }

        /// <summary>Gets or sets the start address of the ECU event list.</summary>
        /// <value>The start address.</value>
        public ulong StartAddress
        {
            get { return this.startAddress; }
            set
            {
                // Only a real change raises Modified.
                if (this.startAddress != value)
                {
                    this.startAddress = value;
                    ModificationController.Modified = true;
                }
            }
        }

        public string ErrorMessage
        {
            get { return null; }
        }

        public void CheckPlausibility() 
        {
        }

        #region ISerialization

        /// <summary>Populates the local data members with the data from the O-HI segments.</summary>
        /// <param name="ohiData">the O-HI extended ETK/XETK data</param>
        public void Populate(ETK_XETK_DATA ohiData)
        {
            // Without a blob or an event list, the start address keeps its current value.
            if (ohiData.TP_BLOB != null && ohiData.TP_BLOB.ECU_EVENT_LIST != null)
            {
                this.startAddress = ohiData.TP_BLOB.ECU_EVENT_LIST.START_ADDRESS;
            }
        }

        /// <summary>Extracts the local data members and stores it in the O-HI segments.</summary>
        /// <param name="ohiData">The data structure to write to.</param>
        public void ExtractData(ETK_XETK_DATA ohiData)
        {
            // Requires TP_BLOB to be non-null. Any existing ECU_EVENT_LIST is replaced, not
            // merged.
            ohiData.TP_BLOB.ECU_EVENT_LIST = new TP_BLOBECU_EVENT_LIST();
            ohiData.TP_BLOB.ECU_EVENT_LIST.START_ADDRESS = this.startAddress;
        }

        #endregion
    }
}
