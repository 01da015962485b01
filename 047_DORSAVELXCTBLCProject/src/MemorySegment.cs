/*
 * Models one memory segment of a project's memory layout: its name, type, access mode, location,
 * address range, mapped address, overlay region, software revision and status. When a common
 * segment is attached, most properties read from and write to that shared object instead of the
 * local fields, while Physical, Access, the overlay region and trace windows stay local to each
 * segment. Most public setters act only when the value differs, set the modification controller's
 * Modified flag and raise MemorySegmentModified. The *Internal setters write fields without
 * either, so recalculations can adjust End or Size without re-entering the public setters.
 * Plausibility checks recompute End or Size from the changed bound, derive a status, and then ask
 * the owning container to recheck the whole layout.
 */
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using DORSAVEL.XCT.ASC.ErrorHandling;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implements the segment interface and the modifiable contract; the modification controller
    /// created in the constructor carries the Modified flag that the setters raise.
    /// </summary>
    public class MemorySegment : IMemorySegment, IModifiable
    {
        /// <summary>
        /// Stays null until first set; while a common segment is attached, the common segment's
        /// name is used instead of this field.
        /// </summary>
        private string m_strName;                   // Name of the memory segment                                                            Note: Name is unique inside a segment container
        private MemorySegmentType m_eType;            // Type of the memory segment
        private MemorySegmentAccess m_eAccess;       // Current memory segment access
        private MemorySegmentLocation m_lLocation;    // Segment location (Internal or external)

        private ulong m_ulPhysical;              // Physical address
        private ulong m_ulVirtual;               // Virtual address
        private ulong m_ulSize;                  // size of memory segment
        /// <summary>
        /// Kept in step with m_ulVirtual and m_ulSize by CheckCommonDataConsistency: a new Virtual
        /// or Size recomputes End, and a new End recomputes Size; e.g. Virtual 0x1000 and Size
        /// 0x100 give End 0x10FF.
        /// </summary>
        private ulong m_ulEnd;                   // Last address (Virtual + Size - 1)

        /// <summary>
        /// Filled from Physical when access changes from Read to ReadWrite, and copied back into
        /// Physical on the reverse change; PhysicalOrMapped returns it for every access mode other
        /// than Read and Execute.
        /// </summary>
        private ulong m_ulMappedAddress;         // Mapped physical memory address (used to map an external memory segment to internal RAM)
        private string m_strDescription;            // Optional description string
        /// <summary>
        /// Local status only; the Status getter returns the common segment's status instead
        /// whenever that one is not Valid.
        /// </summary>
        private MemorySegmentStatus m_eStatus;        // Actual status of the memory segment

        // Overlay RAM 
        private IOverlayRegion m_pOverlayRegion;    // Overlay region

        private IMemorySegments m_pOwner;        // Owner of this memory segment
        /// <summary>
        /// While set, Name, Type, Location, Virtual, Size, End, MappedAddress, Description and
        /// SoftwareRevision are delegated to it, and its MemorySegmentModified event is relayed
        /// through OnCommonSegmentModified.
        /// </summary>
        private IMemorySegment m_pCommonSegment; // "Common" segment's description, which contains the data-set
        private ISoftwareRevision m_softwareRevision;
        private IModificationController _modificationController;
        public event MemorySegmentNameDelegate MemorySegmentNameChanged;
        public event MemorySegmentPropertyDelegate MemorySegmentModified;
        private IList<ITraceWindow> traceWindows = new List<ITraceWindow>();

        /// <summary>
        /// Starts as an unnamed, external, executable code segment with zero addresses and size and
        /// Valid status; the modification controller gets this segment as owner and the container
        /// as parent.
        /// </summary>
        public MemorySegment(IMemorySegments owner)
        {
            m_pOwner = owner;
            m_strName = null;
            m_eType = MemorySegmentType.Code;
            m_eAccess = MemorySegmentAccess.Execute;
            m_lLocation = MemorySegmentLocation.Extern;
            m_ulPhysical = 0;
            m_ulVirtual = 0;
            m_ulSize = 0;
            m_ulEnd = 0;
            m_ulMappedAddress = 0;
            m_strDescription = "";
            m_eStatus = MemorySegmentStatus.Valid;
            m_pOverlayRegion = null;
            m_pCommonSegment = null;
            m_softwareRevision = null;
            _modificationController = new ModificationController();
            _modificationController.Owner = this;
            _modificationController.Parent = owner;
        }

        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.Name : m_strName; }
            set
            {
                // With a common segment the name is written there, so validation, the duplicate
                // check and events happen in that object's setter; its modified event reaches
                // listeners here through OnCommonSegmentModified.
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.Name = value;
                }
                else if (m_strName != value)
                {
                    // Input string made a valid file/segment name
                    if (!SegmentNameIsValid(value))
                    {
                        // An invalid name is dropped and the old name kept; SegmentNameIsValid has
                        // already logged the reason.
                        return;
                    }

                    // A name already found in the owning container is refused and logged; because
                    // this runs only when the new name differs from the current one, re-assigning
                    // the same name is not treated as a clash.
                    if (m_pOwner.FindSegmentByName(value) != null)
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.NameAlreadyUsed", LoggingLevel.Error, value);
                        return;
                    }

                    m_strName = value;

                    // A successful rename raises the dedicated name event first, then the general
                    // modified event.
                    _modificationController.Modified = true;
                    MemorySegmentNameChanged?.Invoke(m_strName);
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Name);
                }
            }
        }

        /// <summary>
        /// Check new segment name for validity
        /// </summary>
        private bool SegmentNameIsValid(string strName)
        {
            // First pass allows only ASCII letters, digits, underscore and space, and also accepts
            // an empty string; for example "RAM-1" fails here with NameInvalid.
            var regex = new Regex(@"^[a-zA-Z0-9_ ]*$");

            if (!regex.IsMatch(strName))
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.NameInvalid", LoggingLevel.Error, strName);
                return false; // Name is invalid!
            }

            // Second pass also requires a leading letter, so the empty string and names like
            // "1RAM" or "_ram" fail with NameInvalidFirstCharacter; two passes let the log say
            // which rule was broken.
            regex = new Regex(@"^[a-zA-Z][a-zA-Z0-9_ ]*$");

            if (!regex.IsMatch(strName))
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.NameInvalidFirstCharacter", LoggingLevel.Error, strName);
                return false; // First character in name is not a letter!
            }

            return true;
        }

        /// <summary>
        /// Memory segment type property
        /// </summary>
        public MemorySegmentType Type
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.Type : m_eType; }
            set
            {
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.Type = value;
                }
                else if (m_eType != value)
                {
                    m_eType = value;

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Type);

                    // The owner's per-segment check runs only for a real local change, whereas the
                    // CheckPlausibility call below runs on every assignment, including unchanged
                    // values and the delegated case.
                    if (m_pOwner != null)
                    {
                        m_pOwner.PlausibilityCheck(this);
                    }
                }

                CheckPlausibility(MemoryProperty.Type);
            }
        }

        public bool IsReserved
        {
            get
            {
                // Reads through Type, so a common segment's type decides the result.
                return (Type == MemorySegmentType.Peripheral ||
                        Type == MemorySegmentType.Reserved ||
                        Type == MemorySegmentType.Interrupt ||
                        Type == MemorySegmentType.DataIndirect);
            }
        }

        public bool IsDownloadable
        {
            get
            {
                // Downloadable means neither reserved nor Empty; the constructor's default Code
                // type is downloadable.
                return !(IsReserved || Type == MemorySegmentType.Empty);
            }
        }

        /// <summary>
        /// Access mode property
        /// </summary>
        public MemorySegmentAccess Access
        {
            // Access is never delegated: each segment sharing a common segment keeps its own mode.
            get { return m_eAccess; }
            set
            {
                if (m_eAccess != value)
                {
                    // The old mode is captured before the field is overwritten so the transition
                    // can be classified below.
                    MemorySegmentAccess eOldAccess = m_eAccess;
                    m_eAccess = value;

                    MemorySegmentAccess eNewAccess = value;

                    // Changed from ROM to RAM?
                    if (eOldAccess == MemorySegmentAccess.Read && eNewAccess == MemorySegmentAccess.ReadWrite)
                    {
                        // Read to ReadWrite: the physical address becomes the mapped address,
                        // through the Internal setter so no extra event or plausibility pass runs.
                        MappedAddressInternal = Physical;
                    }
                    else if (eOldAccess == MemorySegmentAccess.ReadWrite && eNewAccess == MemorySegmentAccess.Read)
                    {
                        // ReadWrite back to Read: the mapped address is restored as the physical
                        // address, again without events; other transitions, such as from Execute,
                        // leave both addresses as they are.
                        PhysicalInternal = MappedAddress;
                    }

                    // Plausibility runs before the Modified flag and event, so listeners see the
                    // recomputed status and overlay region.
                    CheckPlausibility(MemoryProperty.Access);

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Access);
                }
            }
        }

        /// <summary>
        /// used internally when returning to the "old" segment access mode
        /// </summary>
        public MemorySegmentAccess AccessInternal
        {
            // Writes the mode without the address swap, plausibility check, Modified flag or
            // event.
            set { m_eAccess = value; }
        }

        public MemorySegmentLocation Location
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.Location : m_lLocation; }
            set
            {
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.Location = value;
                }
                else if (m_lLocation != value)
                {
                    m_lLocation = value;

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Location);
                }
            }
        }

        // Helper function (for MemorySegmentAccessUpdateModeChanged / MemorySegmentAddrUpdateModeChanged)
        public ulong PhysicalOrMapped
        {
            // Read and Execute segments are addressed by Physical, every other mode by
            // MappedAddress; e.g. a ReadWrite segment with MappedAddress 0x8000 returns 0x8000.
            get
            {
                return (Access == MemorySegmentAccess.Read ||
                        Access == MemorySegmentAccess.Execute) ? Physical : MappedAddress;
            }
            // Writes through the public setters, so the chosen address raises its normal Modified
            // flag and event.
            set
            {
                if (Access == MemorySegmentAccess.Read ||
                    Access == MemorySegmentAccess.Execute)
                {
                    Physical = value;
                }
                else
                {
                    MappedAddress = value;
                }
            }
        }

        // Property for Mapped memory address
        public ulong MappedAddress
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.MappedAddress : m_ulMappedAddress; }
            set
            {
                // In the delegated case the plausibility check runs here; the local branch below
                // sets the flag and raises the event without a plausibility check.
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.MappedAddress = value;
                    CheckPlausibility(MemoryProperty.MappedAddress);
                }
                else if (m_ulMappedAddress != value)
                {
                    m_ulMappedAddress = value;

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Physical);
                }
            }
        }

        public ulong MappedAddressInternal
        {
            set
            {
                // Writes down a chain of common segments as long as each one is a MemorySegment,
                // otherwise stores locally; no Modified flag or event in either case.
                if (m_pCommonSegment != null && m_pCommonSegment is MemorySegment)
                {
                    (m_pCommonSegment as MemorySegment).MappedAddressInternal = value;
                }
                else
                {
                    m_ulMappedAddress = value;
                }
            }
        }

        /// <summary>
        /// Physical address property
        /// </summary>
        public ulong Physical
        {
            // Not delegated: each segment sharing a common segment keeps its own physical address.
            get { return m_ulPhysical; }
            set
            {
                if (m_ulPhysical != value)
                {
                    m_ulPhysical = value;
                    // Plausibility runs before Modified and the event, as in the Access setter.
                    CheckPlausibility(MemoryProperty.Physical);

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Physical);
                }
            }
        }

        /// <summary>
        /// Used intern when returning to the "old" segment access mode
        /// </summary>
        public ulong PhysicalInternal
        {
            // Stores the value with no plausibility check, Modified flag or event.
            set { m_ulPhysical = value; }
        }

        /// <summary>
        /// Virtual address property
        /// </summary>
        public ulong Virtual
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.Virtual : m_ulVirtual; }
            set
            {
                if (m_pCommonSegment != null)
                {
                    // Compared before the shared start moves: if this segment's physical address
                    // equalled the old virtual one, it follows the new one; e.g. both 0x2000 and a
                    // new value 0x3000 leave Physical at 0x3000, while Physical 0x9000 would stay.
                    bool bVirtualEqualsPhysical = (Virtual == Physical);
                    m_pCommonSegment.Virtual = value;

                    if (bVirtualEqualsPhysical)
                    {
                        PhysicalInternal = Virtual;
                    }
                    // When plausibility checks are enabled, this recomputes End from the new start
                    // and the size.
                    CheckPlausibility(MemoryProperty.Virtual);
                }
                else if (m_ulVirtual != value)
                {
                    // The local case ties the mapped address to the start the same way: if it
                    // matched the old Virtual, it is moved through the public MappedAddress
                    // setter, which raises its own event.
                    bool bVirtualEqualsMapped = (Virtual == MappedAddress);

                    m_ulVirtual = value;

                    if (bVirtualEqualsMapped)
                    {
                        MappedAddress = m_ulVirtual;
                    }

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Virtual);
                }
            }
        }

        public ulong VirtualInternal
        {
            set
            {
                // Follows the common-segment chain like MappedAddressInternal, with no event or
                // Modified flag.
                if (m_pCommonSegment != null && m_pCommonSegment is MemorySegment)
                {
                    (m_pCommonSegment as MemorySegment).VirtualInternal = value;
                }
                else
                {
                    m_ulVirtual = value;
                }
            }
        }


        /// <summary>
        /// Size property
        /// </summary>
        public ulong Size
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.Size : m_ulSize; }
            set
            {
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.Size = value;
                    // With checks enabled, a new Size recomputes End as Virtual + Size - 1.
                    CheckPlausibility(MemoryProperty.Size);
                }
                else if (m_ulSize != value)
                {
                    m_ulSize = value;

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Size);
                }
            }
        }

        public ulong SizeInternal
        {
            set
            {
                // Writes without events so the End-driven recalculation cannot re-trigger itself.
                if (m_pCommonSegment != null && m_pCommonSegment is MemorySegment)
                {
                    (m_pCommonSegment as MemorySegment).SizeInternal = value;
                }
                else
                {
                    m_ulSize = value;
                }
            }
        }

        /// <summary>
        /// Last address property
        /// </summary>
        public ulong End
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.End : m_ulEnd; }
            set
            {
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.End = value;
                    // With checks enabled, End recomputes Size as End - Virtual + 1; e.g. Virtual
                    // 0x1000 and End 0x1FFF give Size 0x1000.
                    CheckPlausibility(MemoryProperty.End);
                }
                else if (m_ulEnd != value)
                {
                    m_ulEnd = value;

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.End);
                }
            }
        }

        /// <summary>
        /// Description of the memory segment
        /// </summary>
        public string Description
        {
            get { return (m_pCommonSegment != null) ? m_pCommonSegment.Description : m_strDescription; }
            set
            {
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.Description = value;
                }
                else if (m_strDescription != value)
                {
                    m_strDescription = value;

                    _modificationController.Modified = true;
                    MemorySegmentModified?.Invoke(this, MemoryProperty.Description);
                }
            }
        }

        // Overlay region
        public IOverlayRegion OverlayRegion
        {
            // Plain accessors with no event; CheckDataConsistency assigns it through the layout
            // calculator for ReadWrite segments and clears the field otherwise.
            get { return m_pOverlayRegion; }
            set { m_pOverlayRegion = value; }
        }

        /// <summary>
        /// Internal used property to set a value without is "modified" property (to prevent an endless loop)
        /// </summary>
        public ulong EndInternal
        {
            set
            {
                if (m_pCommonSegment != null && m_pCommonSegment is MemorySegment)
                {
                    (m_pCommonSegment as MemorySegment).EndInternal = value;
                }
                else
                {
                    m_ulEnd = value;
                }
            }
        }

        public MemorySegmentStatus Status
        {
            // A non-Valid common status wins, otherwise the local status is returned; the setter
            // writes only the local field.
            get { return (m_pCommonSegment != null && (m_pCommonSegment.Status != MemorySegmentStatus.Valid)) ? m_pCommonSegment.Status : m_eStatus; }
            set { m_eStatus = value; }
        }

        public IMemorySegments Owner
        {
            get { return m_pOwner; }
            set { m_pOwner = value; }
        }

        public IMemorySegment CommonSegment
        {
            get
            {
                return m_pCommonSegment;
            }

            set
            {
                // Unsubscribes from the previous common segment before subscribing to the new one,
                // so events are relayed only from the current one and re-assigning the same object
                // leaves one handler; null detaches.
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.MemorySegmentModified -= OnCommonSegmentModified;
                }

                m_pCommonSegment = value;

                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.MemorySegmentModified += OnCommonSegmentModified;
                }
            }
        }

        /// <summary>
        /// Treats a common segment change as this segment's own: marks this controller modified and
        /// re-raises the event with this segment as sender and the original property.
        /// </summary>
        private void OnCommonSegmentModified(IMemorySegment segment, MemoryProperty property)
        {
            _modificationController.Modified = true;
            MemorySegmentModified?.Invoke(this, property);
        }

        public IList<ITraceWindow> TraceWindows
        {
            get
            {
                return traceWindows;
            }

            set
            {
                // Null is replaced by an empty list, and each supplied window is pointed back at
                // this segment; the given list object itself is stored.
                traceWindows = value ?? new List<ITraceWindow>();
                foreach (var traceWindow in traceWindows)
                {
                    traceWindow.ProjectMemorySegment = this;
                }
            }
        }

        public ISoftwareRevision SoftwareRevision
        {
            get
            {
                return m_pCommonSegment != null ? m_pCommonSegment.SoftwareRevision : m_softwareRevision;
            }

            set
            {
                if (m_pCommonSegment != null)
                {
                    m_pCommonSegment.SoftwareRevision = value;
                }
                else
                {
                    // The local branch assigns without comparing, makes this segment owner of the
                    // revision's modification controller and reruns plausibility; no Modified flag
                    // or event is raised here.
                    m_softwareRevision = value;
                    m_softwareRevision.ModificationController.Owner = this;
                    CheckPlausibility(MemoryProperty.SoftwareRevision);
                }
            }
        }

        public IModificationController ModificationController
        {
            get
            {
                return _modificationController;
            }
        }

        /// <summary>
        /// Plausibility of memory layout check
        /// </summary>
        private void CheckPlausibility(MemoryProperty eProperty)
        {
            // no plausibility check for downloaded segment objects
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                // When the shared suppressor disables checks, nothing is recalculated: End or
                // Size, Status and the owner's layout check are all skipped.
                return;
            }


            // update Status in common segment object as well
            if (m_pCommonSegment != null)
            {
                // With a common segment, the range and revision check writes the common status and
                // the access and overlay check writes this segment's local status.
                m_pCommonSegment.Status =CheckCommonDataConsistency(eProperty);
                Status = CheckDataConsistency(eProperty);
            }
            else
            {
                // Without a common segment only the range and revision check runs, so on this path
                // no overlay region is assigned and no default physical address is set.
                Status = CheckCommonDataConsistency(eProperty);
            }

            if (m_pOwner != null)
            {
                // Afterwards the owning container runs its layout-wide check, called here with no
                // segment argument.
                m_pOwner.PlausibilityCheck();
            }
        }

        public MemorySegmentStatus GetStatus()
        {
            // A non-Valid status from the common segment is returned as is, leaving the local
            // status untouched; otherwise the local evaluation is stored in Status and returned.
            if (m_pCommonSegment != null)
            {
                MemorySegmentStatus seg = m_pCommonSegment.GetStatus();

                if (seg != MemorySegmentStatus.Valid)
                {
                    return seg;
                }
            }

            MemorySegmentStatus stat = GetStatusInternal();
            Status = stat;

            return stat;
        }

        /// <summary>
        /// Checks in fixed priority: inverted range, zero size, an already stored non-Valid status,
        /// overlay region problems, then the software revision; the first failure found is
        /// returned.
        /// </summary>
        private MemorySegmentStatus GetStatusInternal()
        {
            // Segment offset not valid?
            if (Virtual > End)
            {
                return MemorySegmentStatus.Invalid;
            }

            // Segment size is zero?
            if (Size == 0)
            {
                return MemorySegmentStatus.Invalid;
            }

            // Status already set?
            if (Status != MemorySegmentStatus.Valid)
            {
                // A stored non-Valid status is returned again, so once set it is reported until
                // CheckPlausibility or a Status assignment replaces it.
                return Status;
            }

            // Has this segment an valid overlay RAM region?
            if (OverlayRegion != null)
            {
                // Overlay region not valid?
                if (!OverlayRegion.IsValid())
                {
                    // An invalid overlay region is reported as overlapping; a region that passes
                    // IsValid can still fail through its own non-Valid status.
                    return MemorySegmentStatus.OverlayRegionOverlaps;
                }

                if (OverlayRegion.Status != MemorySegmentStatus.Valid)
                {
                    return OverlayRegion.Status;
                }
            }

            if ((SoftwareRevision != null) && !SoftwareRevision.PlausibilityCheck())
            {
                return MemorySegmentStatus.Invalid;
            }

            return MemorySegmentStatus.Valid;
        }

        public ulong CalculatePhysicalOffset(ulong originAddress)
        {
            // Shifts an address inside this segment's virtual range by the difference between
            // Virtual and PhysicalOrMapped; a zero physical or mapped address, or an address
            // outside Virtual..End, comes back unchanged.
            var offset = PhysicalOrMapped;
            if (offset == 0)
            {
                return originAddress;
            }

            if (Virtual <= originAddress && End >= originAddress)
            {
                // origin is in this segment
                var result = (long)(Virtual - offset);

                // Example: Virtual 0x1000 with Physical 0x8000 gives result -0x7000, so 0x1010
                // maps to 0x8010; Virtual 0x8000 with Physical 0x1000 gives 0x7000, so 0x8010 maps
                // to 0x1010.
                if (result >= 0)
                {
                    return originAddress - (ulong)result;
                }

                var positiveOffset = (ulong)(result * -1);
                return originAddress + positiveOffset;
            }

            return originAddress;
        }

        public int GetRelativeOrder(IMemorySegment other)
        {
            // Segments sharing a common segment overlap on their physical ranges
            if (m_pCommonSegment != null && other.CommonSegment != null)
            {
                // When both segments have common segments, overlapping physical ranges count as
                // equal first; e.g. Physical 0x100 size 0x10 against other Physical 0x108 gives 0
                // whatever the virtual ranges. Otherwise -1 means wholly before in virtual space,
                // 1 wholly after, 0 touching or overlapping.
                var physicalEnd = Physical + Size - 1;
                var otherPhysicalEnd = other.Physical + other.Size - 1;

                if ((Physical >= other.Physical && Physical <= otherPhysicalEnd) ||
                    (other.Physical >= Physical && other.Physical <= physicalEnd))
                {
                    return 0;
                }
            }

            // Ascending order
            return End < other.Virtual ? -1 :
                Virtual > other.End ? 1 : 0;
        }

        /// <summary>
        /// Internal plausibility check of the memory segement
        /// </summary>
        /// <returns>Status</returns>
        private MemorySegmentStatus CheckCommonDataConsistency(MemoryProperty eProperty)
        {
            // Recomputes the dependent bound through the Internal setters, then validates the
            // range and, when relevant, the software revision.
            bool bRecalculated = false;

            // Does onlye Begin or Size changed?
            if (eProperty == MemoryProperty.Virtual || eProperty == MemoryProperty.Size) // Begin or Size changed
            {
                // A new start or size moves End: Virtual 0x2000 and Size 0x400 give End 0x23FF;
                // with Size 0 the sum wraps, and the zero-size test below returns Invalid.
                EndInternal = Virtual + Size - 1;
                bRecalculated = true;
            }
            else if (eProperty == MemoryProperty.End) // Last address changed
            {
                // A new End moves Size; an End below Virtual makes the subtraction wrap to a huge
                // size, but the Virtual > End test below still returns Invalid.
                SizeInternal = End - Virtual + 1;
                bRecalculated = true;
            }

            if (Size == 0 || Virtual > End)
            {
                // Segment size is zero?
                return MemorySegmentStatus.Invalid;
            }

            // The software revision is checked only when it changed, a bound was recalculated or
            // the type changed; other properties skip it.
            if (eProperty == MemoryProperty.SoftwareRevision ||
               bRecalculated || eProperty == MemoryProperty.Type) // File recalculated? Then we have to check the Software revision            
            {
                if ((SoftwareRevision != null) && !SoftwareRevision.PlausibilityCheck())
                {
                    return MemorySegmentStatus.Invalid;
                }
            }

            return MemorySegmentStatus.Valid;
        }

        private MemorySegmentStatus CheckDataConsistency(MemoryProperty eProperty)
        {

            // Is segment access mode changed to read without configured physical address?
            if (eProperty == MemoryProperty.Access &&
                Access == MemorySegmentAccess.Read &&
                Physical == 0)            // No physical address?
            {
                // A segment switched to Read with no physical address gets its virtual address as
                // physical, e.g. Virtual 0x4000 gives Physical 0x4000.
                PhysicalInternal = Virtual;  // Default: physical address <-> virtual address
            }

            // Calculate overlay region (read-write access only!)
            if (Access == MemorySegmentAccess.ReadWrite && m_pOwner.MemoryLayoutCalculator != null)
            {
                // Only ReadWrite segments with a layout calculator get an overlay region assigned;
                // in every other case the region is cleared, and an assigned region that fails
                // IsValid yields OverlayRegionOverlaps.
                m_pOwner.MemoryLayoutCalculator.AssignOverlayRegion(this);

                if (m_pOverlayRegion != null && !m_pOverlayRegion.IsValid())
                {
                    return MemorySegmentStatus.OverlayRegionOverlaps;
                }
            }
            else
            {
                m_pOverlayRegion = null;
            }

            return MemorySegmentStatus.Valid;
        }

        public bool CoversRange(ulong address, ulong size, bool usePhysicalAddress)
        {
            // True only when the whole requested range lies inside this segment; a zero-size
            // segment covers nothing, and a zero request size counts as one byte.
            if (Size == 0)
            {
                return false;
            }

            if (size == 0)
            {
                size = 1;
            }

            var segmentAddress = Virtual;
            if (usePhysicalAddress)
            {
                // The physical comparison uses PhysicalOrMapped, falling back to the virtual
                // address when that value is zero.
                var physicalAddr = PhysicalOrMapped;
                if (physicalAddr != 0 && physicalAddr != segmentAddress)
                {
                    segmentAddress = physicalAddr;
                }
            }

            // Example: a segment at 0x1000 with size 0x100 ends at 0x10FF; a request at 0x10F0
            // with size 0x10 ends at 0x10FF and is covered, with size 0x11 it is not.
            var rangeEnd = segmentAddress + Size - 1;

            var startOk = address >= segmentAddress;
            var endAddress = address + size - 1;
            var endOk = endAddress <= rangeEnd;

            return startOk && endOk;
        }

        public bool ApplySoftwareRevisionAddress(string addressString)
        {
            // Returns whether the revision address changed; the common segment handles it when
            // present, otherwise the event is raised only on a real change.
            if (m_pCommonSegment != null)
            {
                return m_pCommonSegment.ApplySoftwareRevisionAddress(addressString);
            }

            var result = ApplySoftwareRevisionAddressInternal(addressString);

            if (result)
            {
                MemorySegmentModified?.Invoke(this, MemoryProperty.SoftwareRevision);
            }

            return result;
        }

        private bool ApplySoftwareRevisionAddressInternal(string addressString)
        {
            if (string.IsNullOrWhiteSpace(addressString))
            {
                // Blank input removes the revision and reports a change only if one existed.
                var res = (m_softwareRevision != null);
                m_softwareRevision = null;
                CheckPlausibility(MemoryProperty.SoftwareRevision);
                return res;
            }

            // Text that the FunctionLibrary converter cannot parse leaves everything unchanged and
            // returns false.
            if (FunctionLibrary.Converters.GetULongValue(addressString, out var addr))
            {
                var modified = false;
                if (m_softwareRevision == null)
                {
                    // A missing revision is created for this segment and counts as a change even
                    // before its address is compared.
                    m_softwareRevision = new SoftwareRevision(this);
                    modified = true;
                }
                else
                {
                    modified = m_softwareRevision.Address != addr;
                }
                // The address is assigned and plausibility rerun for both new and existing
                // revisions.
                m_softwareRevision.Address = addr;
                CheckPlausibility(MemoryProperty.SoftwareRevision);
                return modified;
            }

            return false;
        }

        public void ApplySoftwareRevisionPattern(string patternString)
        {
            if (m_pCommonSegment != null)
            {
                m_pCommonSegment.ApplySoftwareRevisionPattern(patternString);
                return;
            }

            // The pattern is applied only to an existing revision; without one it is dropped, so
            // the address must be applied first.
            if (m_softwareRevision != null)
            {
                m_softwareRevision.Pattern = patternString;
            }
        }
    }
}
