using DORSAVEL.XCT.BLC.Model;

using DORSAVEL.XCT.HAC;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>Implementation of IEcuAreaDefinitions interface to specify the shared memory area for event configuration blob and output blob.</summary>
    public class EcuAreaDefinitions : Modifiable, IEcuAreaDefinitions
    {
        #region Member variable
        // the event config output area is always 16 bytes big (for distab 17)
        private const uint EventConfigAreaDistab17Size = 16;

        /// <summary>
        /// The setters below raise Modified only when the value actually changes. Populate writes
        /// these fields directly, so loading data never marks the object modified.
        /// </summary>
        private ETableAlignment tableAlignment;
        private ulong configAreaStartAddress;
        private ulong configAreaSize;
        private ulong outputAreaStartAddress;
        private ulong outputAreaSize;
        private EDistabMemId distabMemId;
        private string errorMessage;
        private string downloadMessage;
        /// <summary>
        /// The validity flags start true and are set only from outside. Writing them does not raise
        /// Modified.
        /// </summary>
        private bool configAreaAddressValid = true;
        private bool configAreaSizeValid = true;
        private bool outputAreaAddressValid = true;
        private bool outputAreaSizeValid = true;
        #endregion Member variable

        /// <summary>Initializes a new instance of the <see cref="EcuAreaDefinitions"/> class.</summary>
        public EcuAreaDefinitions(IModifiable parent)
        {
            // Note: Distab 17 is the default value.
            distabMemId = EDistabMemId.eGlobalDistab;
            // The one-argument form always starts as the global area, so a new area counts as
            // global until its DistabMemId is changed.
            ModificationController.Parent = parent;
            ModificationController.Owner = this;
        }
        /// <summary>Initializes a new instance of the <see cref="EcuAreaDefinitions" /> class.</summary>
        public EcuAreaDefinitions(IModifiable parent, EDistabMemId id)
        {
            distabMemId = id;
            ModificationController.Parent = parent;
            ModificationController.Owner = this;
        }

        /// <summary>
        /// Gets or sets the alignment of the tables for the XETK configuration.
        /// </summary>
        /// <value>The table alignment.</value>
        public ETableAlignment TableAlignment
        {
            get { return tableAlignment; }
            set
            {
                if (this.tableAlignment != value)
                {
                    this.tableAlignment = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>Gets the alignment in byte.</summary>
        /// <value>The alignment in byte.</value>
        public ulong GetAlignmentInByte
        {
            get
            {
                // Any alignment value not listed below, including an unset one, yields 4 bytes.
                ulong result = 4;
                switch (this.tableAlignment)
                {
                    case ETableAlignment.eETATwoBytes: result = 2; break;
                    case ETableAlignment.eETAFourBytes:result  = 4; break;
                    case ETableAlignment.eETAEightBytes: result  = 8; break;
                    case ETableAlignment.eETASixteenBytes: result  = 16; break;
                }

                return result;
            }
        }

        /// <summary>Aligns the number of the given bytes</summary>
        /// <param name="size">The size in Bytes</param>
        /// <returns>The aligned size in Bytes</returns>
        public ulong Align_Bytes(ulong size)
        {
            ulong alignment = GetAlignmentInByte;
            // Rounds up to the next multiple of the alignment, and the outer modulo keeps already
            // aligned sizes unchanged. With 4-byte alignment, 5 becomes 5 + (4 - 1) % 4 = 8, and 8
            // stays 8. In an unchecked context, sizes within alignment - 1 of ulong.MaxValue wrap
            // around.
            size = size + (alignment - size % alignment) % alignment;
            return size;
        }

        /// <summary>Gets or sets the config area start address.</summary>
        /// <value>The config area start address.</value>
        public ulong ConfigAreaStartAddress
        {
            get { return configAreaStartAddress; }
            set
            {
                if (this.configAreaStartAddress != value)
                {
                    this.configAreaStartAddress = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>Gets or sets the configuration area size.</summary>
        /// <value>The configuration area size.</value>
        public ulong ConfigAreaSize
        {
            get { return configAreaSize; }
            set
            {
                if (this.configAreaSize != value)
                {
                    this.configAreaSize = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>Gets or sets the output area start address.</summary>
        /// <value>The output area start address.</value>
        public ulong OutputAreaStartAddress
        {
            get { return outputAreaStartAddress; }
            set
            {
                if (this.outputAreaStartAddress != value)
                {
                    this.outputAreaStartAddress = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>Gets or sets the size of the output area.</summary>
        /// <value> The output area size.</value>
        public ulong OutputAreaSize
        {
            get { return outputAreaSize; }
            set
            {
                if (this.outputAreaSize != value)
                {
                    this.outputAreaSize = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>Gets or sets the local distab area ID.</summary>
        /// <value>The dist area ID.</value>
        public EDistabMemId DistabMemId
        {
            get { return distabMemId; }
            set
            {
                if (this.distabMemId != value)
                {
                    this.distabMemId = value;
                    ModificationController.Modified = true;
                }
            }
        }

        /// <summary>Gets or sets the error message.</summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>Gets or sets the download message.</summary>
        /// <value>The download message.</value>
        public string DownloadMessage
        {
            get { return downloadMessage; }
            set { downloadMessage = value; }
        }

        /// <summary>Gets a value indicating whether the tables are valid for download regardind the distab size.</summary>
        /// <value> <c>true</c> if [download valid]; otherwise, <c>false</c>.</value>
        public bool DownloadValid
        {
            // Null means no download problem was recorded. Any non-null text makes the download
            // invalid.
            get { return downloadMessage == null; }
        }

        /// <summary>Gets or sets a value indicating whether the <see cref="OutputAreaSize"/> is valid.</summary>
        /// <value><c>true</c> if the <see cref="OutputAreaSize"/> is valid; otherwise, <c>false</c>.</value>
        public bool OutputAreaSizeValid
        {
            get { return outputAreaSizeValid; }
            set { outputAreaSizeValid = value; }
        }

        /// <summary>Gets or sets a value indicating whether the <see cref="OutputAreaStartAddress"/> is valid.</summary>
        /// <value><c>true</c> if the <see cref="OutputAreaStartAddress"/> is valid; otherwise, <c>false</c>.</value>
        public bool OutputAreaAddressValid
        {
            get { return outputAreaAddressValid; }
            set { outputAreaAddressValid = value; }
        }

        /// <summary>Gets or sets a value indicating whether the <see cref="ConfigAreaSize"/> is valid.</summary>
        /// <value><c>true</c> if the <see cref="ConfigAreaSize"/> is valid; otherwise, <c>false</c>.</value>
        public bool ConfigAreaSizeValid
        {
            get { return configAreaSizeValid; }
            set { configAreaSizeValid = value; }
        }

        /// <summary> Gets or sets a value indicating whether the <see cref="ConfigAreaStartAddress"/> is valid. </summary>
        /// <value><c>true</c> if the <see cref="ConfigAreaStartAddress"/> is valid; otherwise, <c>false</c>.</value>
        public bool ConfigAreaAddressValid
        {
            get { return configAreaAddressValid; }
            set { configAreaAddressValid = value; }
        }

        /// <summary>Gets whether a problem was detected within this object.</summary>
        /// <value><c>true</c> if no problem detected; else <c>false</c></value>
        public bool Valid
        {
            // Only a null errorMessage counts as valid.
            get { return (errorMessage == null); }
        }

        public void CheckPlausibility() 
        {

        }

        #region Serialization

        /// <summary>Populates the local data members tables with the data from the O-HI tables.</summary>
        /// <param name="ohiData">The OHI representation of the event configuration data</param>
        /// <param name="areaIndex">The index of the EventConfigOutputArea. For index 0, it is the GlobalECU area.</param>
        public void Populate(ETK_XETK_DATA ohiData, int areaIndex)
        {
            // Without a TP_BLOB nothing is read, and all fields keep their current values.
            if (ohiData.TP_BLOB != null)
            {
                PopulateTableAlignment(ohiData);
                PopulateConfigOutputAreas(ohiData, areaIndex);
            }
        }

        private void PopulateTableAlignment(ETK_XETK_DATA ohiData)
        {
            // Data without a TABLE_ALIGNMENT entry is read as two-byte alignment, not as the
            // 4-byte fallback of GetAlignmentInByte.
            if (ohiData.TP_BLOB.TABLE_ALIGNMENTSpecified)
            {
                switch (ohiData.TP_BLOB.TABLE_ALIGNMENT)
                {
                    // An unknown ALIGNMENT_BYTES value leaves the current alignment as it is.
                    default:return;
                    case ALIGNMENT_BYTES.ALIGNMENT_2_BYTE: this.tableAlignment = ETableAlignment.eETATwoBytes; break;
                    case ALIGNMENT_BYTES.ALIGNMENT_4_BYTE: this.tableAlignment = ETableAlignment.eETAFourBytes; break;
                    case ALIGNMENT_BYTES.ALIGNMENT_8_BYTE: this.tableAlignment = ETableAlignment.eETAEightBytes; break;
                    case ALIGNMENT_BYTES.ALIGNMENT_16_BYTE: this.tableAlignment = ETableAlignment.eETASixteenBytes; break;
                }
            }
            else
            {
                this.tableAlignment = ETableAlignment.eETATwoBytes;
            }
        }
        private void PopulateConfigOutputAreas(ETK_XETK_DATA ohiData, int areaIndex)
        {
            // A missing or empty area array leaves all area fields untouched. The caller must pass
            // an areaIndex inside the array.
            if (ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA != null && ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.Length > 0)
            {
                configAreaStartAddress = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[areaIndex].START_CONFIGAREA_ADDRESS;
                configAreaSize = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[areaIndex].CONFIGAREA_SIZE;
                outputAreaStartAddress = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[areaIndex].START_OUTPUTAREA_ADDRESS;
                outputAreaSize = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[areaIndex].OUTPUTAREA_SIZE;
                
                // An absent id reads back as the global area. This matches ExtractData, which
                // writes the global area with its id marked unspecified.
                if (!ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[areaIndex].LOCAL_DISTAB_AREA_IDSpecified)
                {
                    // distab 17 is the default value. For older data without local_distab_area_id, set to default value
                    distabMemId = EDistabMemId.eGlobalDistab;
                }
                else
                {
                    ulong local_distab_area_id = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[areaIndex].LOCAL_DISTAB_AREA_ID;
                    // Ids 0 to 16 are cast straight to EDistabMemId. Anything larger becomes
                    // eUndefined, so no id above 16 is kept.
                    if (local_distab_area_id <= 16) // <= Distab0 - Distab16
                    {
                        distabMemId = (EDistabMemId)((int)ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[areaIndex].LOCAL_DISTAB_AREA_ID);
                    }
                    else
                    {
                        // Undefined (no distab alocated)
                        distabMemId = EDistabMemId.eUndefined;
                    }
                }
            }
        }

        /// <summary>Extracts the local data members tables and stores it in the O-HI tables.</summary>
        /// <param name="ohiData">The OHI representation of the Ecu address areas</param>
        public void ExtractData(ETK_XETK_DATA ohiData)
        {
            // Requires ohiData.TP_BLOB to be non-null. The alignment is always marked specified.
            // An alignment value not listed below leaves TABLE_ALIGNMENT as it was.
            ohiData.TP_BLOB.TABLE_ALIGNMENTSpecified = true;
            switch (this.tableAlignment)
            {
                case ETableAlignment.eETATwoBytes: ohiData.TP_BLOB.TABLE_ALIGNMENT = ALIGNMENT_BYTES.ALIGNMENT_2_BYTE; break;
                case ETableAlignment.eETAFourBytes: ohiData.TP_BLOB.TABLE_ALIGNMENT = ALIGNMENT_BYTES.ALIGNMENT_4_BYTE; break;
                case ETableAlignment.eETAEightBytes: ohiData.TP_BLOB.TABLE_ALIGNMENT = ALIGNMENT_BYTES.ALIGNMENT_8_BYTE; break;
                case ETableAlignment.eETASixteenBytes: ohiData.TP_BLOB.TABLE_ALIGNMENT = ALIGNMENT_BYTES.ALIGNMENT_16_BYTE; break;
            }

            // SimEvent setting
            int nbAreas = 0;
            // Each call appends one entry after the existing ones rather than replacing them. The
            // container therefore calls this once per area, and the array order follows its list
            // order. Example: with 2 entries present, a new 3-element array is built and this area
            // goes to index 2.
            if (ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA != null)
            {
                nbAreas = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA.Length;
            }
            TP_BLOBEVENT_CONFIG_OUTPUT_AREA[] arrayAreas = new TP_BLOBEVENT_CONFIG_OUTPUT_AREA[nbAreas + 1];
            
            // Feed array with existing values, if any.
            for (int i = 0; i < nbAreas; i++)
            {
                arrayAreas[i] = ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA[i];
            }
            // Add values of this entry in the new position in the array.
            arrayAreas[nbAreas] = new TP_BLOBEVENT_CONFIG_OUTPUT_AREA();
            arrayAreas[nbAreas].START_CONFIGAREA_ADDRESS = this.configAreaStartAddress;
            arrayAreas[nbAreas].CONFIGAREA_SIZE = this.configAreaSize;
            arrayAreas[nbAreas].START_OUTPUTAREA_ADDRESS = this.outputAreaStartAddress;
            arrayAreas[nbAreas].OUTPUTAREA_SIZE = this.outputAreaSize;
            arrayAreas[nbAreas].LOCAL_DISTAB_AREA_ID = (ulong)this.DistabMemId;
            // The global area is written with its id marked unspecified. Populate turns an
            // unspecified id back into eGlobalDistab, so the round trip keeps it global.
            bool isSpecified = !(this.DistabMemId == EDistabMemId.eGlobalDistab);
            arrayAreas[nbAreas].LOCAL_DISTAB_AREA_IDSpecified = isSpecified;
            ohiData.TP_BLOB.EVENT_CONFIG_OUTPUT_AREA = arrayAreas;
        }

        /// <summary>
        /// Example: 10 signals need 4 * 10 + 16 = 56 bytes.
        /// </summary>
        public ulong GetConfigAreaMemory(ulong signalCount)
        {
            // note: the magic number 4 results of size of the pointer (here: 4 Bytes)
            // => no alignment on that level -> works fine since the end has an alignment of 4 bytes
            return (4 * signalCount) + EventConfigAreaDistab17Size;
        }

        /// <summary>
        /// Integer division drops any remainder, so 10 bytes give 2 signals.
        /// </summary>
        public long GetCorrespondingSignalCount(long memoryLength)
        {
            // see GetConfigAreaMemory
            return memoryLength / 4;
        }
        #endregion
    }
}
