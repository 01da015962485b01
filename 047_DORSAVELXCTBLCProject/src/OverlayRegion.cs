/*
 * Builds overlay regions for ROM memory segments, maps them into a masked address space, and marks
 * each one as fitting, exceeding that space or overlapping another region. ParallelSharedMc_MMU
 * takes the mask from the memory descriptors of the XETK chosen by the device config feature. It
 * then creates one OverlayRegion per ROM segment, linked back to that segment, and grades each
 * region OK, EXCEEDS or OVERLAPPING. A status written to a region also reaches its linked segment,
 * but only while that segment is still OK. Changing the device feature value reruns the mask
 * lookup, region assignment and grading, then notifies listeners; the MCU feature separately
 * selects the active MCU.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// An address span with an inclusive EndAddress, a size and a status, optionally linked back to
    /// the memory segment it was built from.
    /// </summary>
    public class OverlayRegion : IOverlayRegion
    {
        private ulong startAddress;
        private ulong endAddress;
        private ulong size;
        private string name;
        private MemorySegmentStatus status;

        private IMemorySegment memorySegment;

        public OverlayRegion()
        {
            startAddress = 0;
            endAddress = 0;
            size = 0;
            status = MemorySegmentStatus.OK;
            memorySegment = null;
        }

        public ulong StartAddress
        {
            get { return startAddress; }
            set { startAddress = value; }
        }

        public ulong EndAddress
        {
            get { return endAddress; }
            set { endAddress = value; }
        }

        public ulong Size
        {
            get { return size; }
            set { size = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The status is pushed to the linked segment only while that segment reports OK, so a
        /// segment once marked EXCEEDS or OVERLAPPING keeps that mark even after the region is set
        /// back to OK.
        /// </summary>
        public MemorySegmentStatus Status {
            get { return status; }
            set {
                status = value;
                if (memorySegment != null && memorySegment.Status == MemorySegmentStatus.OK)
                {
                   memorySegment.Status = status;
                }
            }
        }

        public IMemorySegment MemorySegment
        {
            get
            {
                return memorySegment;
            }

            set
            {
                memorySegment = value;
            }
        }

        /// <summary>
        /// The copy carries only start, end and size; name, status and the segment link stay at
        /// their defaults.
        /// </summary>
        public IOverlayRegion GetCopy()
        {
            OverlayRegion c = new OverlayRegion();
            FillCopy(c);

            return c;
        }

        /// <summary>
        /// Gets the relative order to another overlay segment.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>-1 if this segment lies before the other, 0 if both segments overlap, 1 if this segment lies behind the other</returns>
        public int GetRelativeOrder(IOverlayRegion other)
        {
            // Both end addresses are inclusive, so touching regions do not overlap: with this at
            // 0x100–0x1FF and other at 0x200–0x2FF, 0x1FF < 0x200 gives -1.
            if (this.EndAddress < other.StartAddress)
            {
                //this < other
                return -1;
            }

            // If neither test holds, the spans share at least one address, including when one
            // contains the other, and 0 is returned.
            if (this.StartAddress > other.EndAddress)
            {
                //this > other
                return 1;
            }

            //this == other;
            return 0;
            
        }

        /// <summary>
        /// The order must be strict, so a region whose start equals its end, such as one of size 1
        /// built by AssignOverlayRegion, counts as invalid.
        /// </summary>
        public bool IsValid() {
            return startAddress < endAddress;
        }

        /// <summary>
        /// This goes through the target's public setters but not its Status setter, so nothing
        /// reaches the target's linked segment.
        /// </summary>
        public void FillCopy(OverlayRegion copy)
        {
            copy.StartAddress = this.startAddress;
            copy.EndAddress = this.endAddress;
            copy.Size = this.size;
        }
    }

    /// <summary>
    /// Derives overlay regions and their statuses from the config's memory segments, using an
    /// address mask read from the model's XETK memory descriptors, and tracks the active MCU chosen
    /// by the MCU config feature.
    /// </summary>
    public class ParallelSharedMc_MMU : IMemoryLayoutCalculator, IMemoryLayoutTableDependent
    {
        protected IMemorySegments memorySegments;
        protected DORSAVEL.XCT.BLC.Model.IModelData modelData;
        protected IConfigFeature deviceConfigFeature;
        protected DORSAVEL.XCT.BLC.Model.IConfigFeature deviceModelFeature;

        private LertVersions lertVersion;
        private DORSAVEL.XCT.BLC.Model.IMcu[] mcus;
        private DORSAVEL.XCT.BLC.Model.IMcu activeMcu;
        private DORSAVEL.XCT.BLC.Model.IConfigFeature mcuModelFeature;
        private IConfigFeature mcuConfigFeature;

        /// <summary>
        /// In AURIX EMEM is mapped between two addresses:
        /// In segment 8: 0x8600 0000 - 0x87FF FFFF
        /// In segment A: 0xA600 0000 - 0xA7FF FFFF
        /// Here the addresses which are not mapped address are used.
        /// The mappingAddress expresses the value which ist needs to be masked to get the unique mapping by taking the MCU into consideration.
        /// </summary>
        protected ulong mappingAddress = uint.MaxValue;

        //we need the last two constructor parameters because we need to initialize the overlay regions at an early point of time
        public ParallelSharedMc_MMU(IConfigData config, DORSAVEL.XCT.BLC.Model.IModelData model) {
            // These two setters must run first because ConfigFeatureValueChanged, called below,
            // reads memorySegments and modelData.
            ConfigData = config;
            ModelData = model;
            mcus = model.MemoryHandling.Mcus;
            this.deviceModelFeature = model.ConfigFeatureHandling.GetDeviceFeature();
            // Without a device feature, no change handler is attached and the MCU feature is never
            // read; an active MCU is set only when the model has exactly one.
            if (deviceModelFeature == null)
            {
                ServiceProxy.Logging.AddEntry("The model contains no Device Config Feature!", LoggingLevel.Error);
                if (mcus.Length == 1)
                {
                    this.activeMcu = mcus[0];
                }
                return;
            }
            this.deviceConfigFeature = config.ConfigFeatures.GetConfigFeature(deviceModelFeature.Key);
            if (this.deviceConfigFeature != null) {
                this.deviceConfigFeature.AfterValueChanged += ConfigFeatureValueChanged; ;
                // Invoked once directly so the mask and regions reflect the current value; no
                // listener can be attached yet, so the recalculation event reaches nobody here.
                ConfigFeatureValueChanged(deviceConfigFeature, null);
            }
            this.mcuModelFeature = model.ConfigFeatureHandling.GetMcuFeature();
            if (this.mcuModelFeature != null)
            {
                // Each config feature with the MCU key calls Initialize in turn, so with duplicate
                // keys the last one becomes mcuConfigFeature.
                foreach (IConfigFeature cf in config.ConfigFeatures.ConfigFeature)
                {
                    if (cf.Key == mcuModelFeature.Key)
                    {
                        Initialize(mcuModelFeature, cf);
                    }
                }
            }
        }

        public IConfigData ConfigData {
            set {
                // A null value is ignored and leaves the previous segment collection in place.
                if (value != null) {
                    this.memorySegments = value.MemorySegments;
                }
            }
        }

        public DORSAVEL.XCT.BLC.Model.IModelData ModelData {
            set {
                this.modelData = value;
                if (modelData == null)
                {
                    return;
                }
                if (modelData.MemoryHandling.Xetks.Length == 0)
                {
                    return;
                }
                // Only the first XETK is read here; if several of its descriptors match, the last
                // one's size wins, and if none matches, the mask keeps its previous value.
                DORSAVEL.XCT.BLC.Model.IMemoryHandlingXetk dk = modelData.MemoryHandling.Xetks[0];
                if (dk.MemoryDescriptors == null || dk.MemoryDescriptors.Length == 0)
                {
                    return;
                }
                foreach (DORSAVEL.XCT.BLC.Model.IMemoryDescriptor md in dk.MemoryDescriptors)
                {
                    if (md.Type.Contains(Model.MemoryDescriptorType.PARALLEL_SHARED_MC_MMU))
                    {
                        // The descriptor's Size is used as the bit mask applied to segment
                        // addresses.
                        this.mappingAddress = md.Size;
                    }
                }
            }
        }

        public DORSAVEL.XCT.BLC.Model.IMcu ActiveMcu
        {
            get
            {
                return activeMcu;
            }
        }

        public void SetMemoryConfigIdentifier(string identifier) {
        }

        public LertVersions LertVersion {
            set {
                lertVersion = value;
            }
        }

        public event MemoryLayoutCalculatorEventHandler AfterMemoryLayoutRecalculationEventHandler;
        public event DORSAVEL.XCT.BLC.Model.McuEventHandler AfterActiveMcuChanged;



        /// <summary>
        /// Initializes the overlay regions from the memory segments
        /// </summary>
        public void InitializeOverlayRegions() {
            // Requires memorySegments to be set, which the ConfigData setter does only for a
            // non-null config.
            foreach (IMemorySegment segment in memorySegments.MemorySegment) {
               AssignOverlayRegion(segment);
            }
        }

        public void AssignOverlayRegion(IMemorySegment segment)
        {
            // Non-ROM segments are left untouched, including any overlay region they already hold.
            if (segment.Access != MemorySegmentAccess.ROM)
            {
                return;
            }
            if (segment.OverlayRegion != null)
            {
                segment.OverlayRegion = null;
            }
            
            OverlayRegion o = new OverlayRegion();
            o.Size = (ulong)segment.Size;
            // Use mapped address syntax, if set.
            ulong address = segment.MappedAddress != 0 ? segment.MappedAddress : segment.Virtual;
            // With mask 0x00FFFFFF, the address 0x80200000 becomes 0x00200000; the default mask
            // uint.MaxValue keeps the low 32 bits.
            o.StartAddress = address & mappingAddress;
            // The end is inclusive: size 0x1000 at 0x00200000 gives 0x00200FFF.
            o.EndAddress = o.StartAddress + o.Size -1;
            o.Name = segment.Name;
            // The status is set before the segment link, so this OK does not reach the segment.
            o.Status = MemorySegmentStatus.OK;
            segment.OverlayRegion = o;
            o.MemorySegment = segment;
        }

        /// <summary>
        /// Updates the status for all overlay segments 
        /// depending on actual memory segment start address and size
        /// </summary>
        public void UpdateOverlappings() {

            // A zero mask skips both passes, leaving every region with the status it already had.
            if (mappingAddress == 0)
            {
                return;
            }

            foreach (IMemorySegment segment in memorySegments.MemorySegment)
            {
                IOverlayRegion overlayRegion = segment.OverlayRegion;
                if (overlayRegion != null)
                {
                    // With mask 0x00FFFFFF, a region at 0x00FFF000 of size 0x2000 ends at
                    // 0x01000FFF, which is above the mask, so it is marked EXCEEDS.
                    if (overlayRegion.EndAddress > mappingAddress)
                    {
                        overlayRegion.Status = MemorySegmentStatus.EXCEEDS;
                    }
                    else
                    {
                        overlayRegion.Status = MemorySegmentStatus.OK;
                    }
                }
            }

            // Each unordered pair is compared once, and segments without a region are skipped.
            // OVERLAPPING set here replaces an EXCEEDS from the first pass, so this pass must run
            // second.
            for (int i = 0; i < (memorySegments.MemorySegment.Count - 1); i++)
            {
                
                IOverlayRegion overlayRegion = memorySegments.MemorySegment[i].OverlayRegion;
                if (overlayRegion != null)
                {                   
                    for (int j = (i + 1); j < memorySegments.MemorySegment.Count; j++)
                    {
                        IOverlayRegion otherOverlayRegion = memorySegments.MemorySegment[j].OverlayRegion;
                        if (otherOverlayRegion != null &&  
                            overlayRegion.GetRelativeOrder(otherOverlayRegion) == 0)
                        {
                            overlayRegion.Status = MemorySegmentStatus.OVERLAPPING;
                            otherOverlayRegion.Status = MemorySegmentStatus.OVERLAPPING;

                        }
                    }
                    
                }
            }
        }

        private void ConfigFeatureValueChanged(IConfigFeature sender, EventArgs e) {
            // Only changes of the device feature are handled, and only when the model defines that
            // feature.
            if(sender == deviceConfigFeature && deviceModelFeature != null)
            {

                DORSAVEL.XCT.BLC.Model.IState state = null;
                // The first state whose value equals the current config value is taken; if none
                // matches, nothing changes.
                foreach (DORSAVEL.XCT.BLC.Model.IState s in this.deviceModelFeature.States) {
                    if (s.Value == deviceConfigFeature.Value) {
                        state = s;
                        break;
                    }
                }
                

                if (state != null) { 

                    DORSAVEL.XCT.BLC.Model.IConfigFeatureXetk configFeatureXetk = state.XETK;
                    foreach (DORSAVEL.XCT.BLC.Model.IMemoryHandlingXetk xetk in this.modelData.MemoryHandling.Xetks) {
                        // Only the first XETK that matches both ids and has at least one
                        // descriptor is used, because the return below ends the search.
                        if (xetk.Type.BaseId == configFeatureXetk.XETK.BaseId &&
                            xetk.Type.ExtensionId == configFeatureXetk.XETK.ExtensionId && xetk.MemoryDescriptors.Length >= 1) {
                            foreach (DORSAVEL.XCT.BLC.Model.IMemoryDescriptor md in xetk.MemoryDescriptors)
                            {
                                if (md.Type.Contains(Model.MemoryDescriptorType.PARALLEL_SHARED_MC_MMU))
                                {
                                    this.mappingAddress = md.Size;
                                }
                            }
                            // All regions are rebuilt because the mask may have changed, and
                            // statuses are recomputed against the new regions.
                            foreach (IMemorySegment segment in memorySegments.MemorySegment) {
                                AssignOverlayRegion(segment);
                            }
                            UpdateOverlappings();
                            if (this.AfterMemoryLayoutRecalculationEventHandler != null) {
                                AfterMemoryLayoutRecalculationEventHandler(this);
                            }
                            return;
                        }
                    }
                }
            }            
        }


        public void Initialize(DORSAVEL.XCT.BLC.Model.IConfigFeature modelFeature, IConfigFeature configFeature)
        {
            this.mcuConfigFeature = configFeature;
            this.mcuModelFeature = modelFeature;
            // Both features must be stored before SelectActiveMcu runs, since it reads them.
            SelectActiveMcu();
        }

        private void SelectActiveMcu()
        {
            DORSAVEL.XCT.BLC.Model.IMcuType mcuType = null;
            
            // There is no break here, so if several states share the value, the last one's MCU
            // type wins.
            foreach (DORSAVEL.XCT.BLC.Model.IState state in mcuModelFeature.States)
            {
                if (state.Value == mcuConfigFeature.Value)
                {
                    mcuType = state.Mcu.Mcu;
                }
            }
            // An unmatched value leaves activeMcu as it was.
            if (mcuType == null)
            {
                return;
            }
            foreach (DORSAVEL.XCT.BLC.Model.IMcu mcu in mcus)
            {

                // Both Id and Name must match; the first matching MCU in the model is taken.
                if (mcu.Type.Id == mcuType.Id && mcu.Type.Name == mcuType.Name)
                {
                    activeMcu = mcu;
                    return;
                }
            }
            return;
        }


        public bool CheckMemorySegment(IConfigMemorySegment segment)
        {
            // Every segment is accepted.
            return true;
        }


        public ulong GetMaxMemorySize()
        {
            // The mask plus one serves as the size: the default mask uint.MaxValue gives
            // 0x100000000, which fits because the field is a ulong.
            return mappingAddress + 1;
            
        }
    }
}
