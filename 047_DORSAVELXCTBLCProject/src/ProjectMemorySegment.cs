/*
 * Holds one project memory segment: a name, a type, a location, a start address, a size and an end
 * address kept in step with each other, an optional software revision, and a status. Public
 * setters change a field only when the value differs and set ModificationController.Modified. Some
 * then raise the modified event directly; others go through AdaptMemorySegment, which recomputes
 * the derived address or size, stores the status from EnsureDataConsistency and raises the event.
 * The Set...Internal methods write the address fields with none of this, so their callers must
 * keep the end equal to start plus size minus one themselves. The owning segment list is searched
 * to reject duplicate names.
 */
using System;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;
using System.Text.RegularExpressions;

namespace DORSAVEL.XCT.BLC.Project
{
    public class ProjectMemorySegment : MemorySegmentBase, IProjectMemorySegment
    {
        /// <summary>
        /// Character-class contents, not full patterns: SegmentNameIsValid wraps them in brackets
        /// and anchors. The allowed characters are letters, digits, underscore, dot and space.
        /// </summary>
        private const string ValidNameRegEx = "a-zA-Z0-9_\\. ";
        /// <summary>
        /// The first character must be a letter or an underscore, so a name such as "1abc" passes
        /// the first check and fails this one.
        /// </summary>
        private const string ValidNameStartRegEx = "a-zA-Z_";

        public event MemorySegmentNameDelegate MemorySegmentNameChanged;
        public event UlongUlongDelegate VirtualAddressModified;

        /// <summary>
        /// The defaults give size zero, so EnsureDataConsistency and GetStatus report Inconsistent
        /// until a size is set.
        /// </summary>
        public ProjectMemorySegment(IProjectMemorySegments owner)
            : base(owner)
        {
            Owner = owner;
            _name = null;
            _type = MemorySegmentType.Other;
            _location = MemorySegmentLocation.All;
            _virtualAddress = 0;
            _size = 0;
            _endAddress = 0;
            _description = "";
            _softwareRevision = null;
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // An invalid or duplicate name is rejected with a logged error, and the old name
                // stays. The duplicate lookup is case-insensitive and also finds this segment, so
                // changing only the letter case of the current name is rejected as already used.
                // Name changes skip AdaptMemorySegment, so they do not recompute the status.
                if (_name != value)
                {
                    // An error message will already be logged.
                    if (!SegmentNameIsValid(value))
                        return;

                    // Test whether a segment with the same name already exists
                    if (Owner.FindSegmentByName(value) != null)
                    {
                        ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.NameAlreadyUsed", LoggingLevel.Error, value);
                        return;
                    }
                    _name = value;
                    ModificationController.Modified = true;
                    if (MemorySegmentNameChanged != null)
                    {
                        MemorySegmentNameChanged(_name);
                    }
                    RaiseModifiedEvent(this, MemoryProperty.Name);
                }
            }
        }

        /// <summary>
        /// Runs two anchored checks in turn, so each failure logs its own message. "a-b" fails the
        /// first check because a hyphen is not allowed, and logs NameInvalid. "9ab" passes the
        /// first but fails the second, and logs NameInvalidFirstCharacter. An empty string passes
        /// the first and fails the second, because the start class needs one character.
        /// </summary>
        private bool SegmentNameIsValid(string strName)
        {
            Regex rx = new Regex(@"^[" + ValidNameRegEx + "]*$");
            if (!rx.IsMatch(strName))
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.NameInvalid", LoggingLevel.Error, strName);
                return false;
            }
            rx = new Regex(@"^[" + ValidNameStartRegEx + "][" + ValidNameRegEx + "]*$");
            if (!rx.IsMatch(strName))
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.NameInvalidFirstCharacter", LoggingLevel.Error, strName);
                return false;
            }
            return true;
        }

        private MemorySegmentType _type;
        public MemorySegmentType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    ModificationController.Modified = true;
                    AdaptMemorySegment(MemoryProperty.Type);
                }
            }
        }

        /// <summary>
        /// The four types listed here count as reserved, which also makes them not downloadable.
        /// </summary>
        public bool IsReserved
        {
            get
            {
                return (Type == MemorySegmentType.ReservedOverlay) || 
                       (Type == MemorySegmentType.CalibrationFlashDataClassic) || 
                       (Type == MemorySegmentType.CalibrationFlashDataPost) ||
                       (Type == MemorySegmentType.CalibrationFlashDataPre);
            }
        }

        /// <summary>
        /// ProjectMemorySegments.ExtractData checks this and leaves segments that fail it out of
        /// download data.
        /// </summary>
        public bool IsDownloadable
        {
            get
            {
                return !IsReserved && (Type != MemorySegmentType.Reference) && (Type != MemorySegmentType.PermanentEmulationRam);
            }
        }

        private MemorySegmentLocation _location;
        public MemorySegmentLocation Location
        {
            get { return _location; }
            set
            {
                // Location and Description changes raise the modified event directly and do not
                // re-run the consistency check.
                if (_location != value)
                {
                    _location = value;
                    ModificationController.Modified = true;
                    RaiseModifiedEvent(this, MemoryProperty.Location);
                }
            }
        }

        private ulong _virtualAddress;
        public ulong VirtualAddress
        {
            get { return _virtualAddress; }
            set
            {
                // Listeners of VirtualAddressModified receive the old and new start before
                // AdaptMemorySegment recomputes the end address. During that call, EndAddress
                // still holds the value that matched the old start.
                if (_virtualAddress != value)
                {
                    ulong oldVirtualAddress = _virtualAddress;
                    _virtualAddress = value;
                    if (VirtualAddressModified != null)
                    {
                        VirtualAddressModified(oldVirtualAddress, _virtualAddress);
                    }
                    ModificationController.Modified = true;
                    AdaptMemorySegment(MemoryProperty.VirtualAddress);
                }
            }
        }

        /// <summary>
        /// Writes only the start address: no Modified flag, no events, and no recomputation of the
        /// end address or status.
        /// </summary>
        public void SetVirtualInternal(ulong value)
        {
            _virtualAddress = value;
        }

        private ulong _size;
        public ulong Size
        {
            get { return _size; }
            set
            {
                // Through AdaptMemorySegment the end address follows the size: start 0x1000 with
                // size 0x100 gives end 0x10FF.
                if (_size != value)
                {
                    _size = value;
                    ModificationController.Modified = true;
                    AdaptMemorySegment(MemoryProperty.Size);
                }
            }
        }

        public void SetSizeInternal(ulong value)
        {
            _size = value;
        }

        private ulong _endAddress;
        public ulong EndAddress
        {
            get { return _endAddress; }
            set
            {
                // The size follows from the new end: start 0x1000 with end 0x10FF gives size
                // 0x100. An end below the start is flagged Inconsistent by EnsureDataConsistency.
                if (_endAddress != value)
                {
                    _endAddress = value;
                    ModificationController.Modified = true;
                    AdaptMemorySegment(MemoryProperty.EndAddress);
                }
            }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    ModificationController.Modified = true;
                    RaiseModifiedEvent(this, MemoryProperty.Description);
                }
            }
        }

        /// <summary>
        /// Like SetVirtualInternal and SetSizeInternal, this writes only the field.
        /// GetCorrespondingMemorySegment calls all three, computing the end as start plus size
        /// minus one.
        /// </summary>
        public void SetEndInternal(ulong address)
        {
            _endAddress = address;
        }
    
        public IProjectMemorySegments Owner
        {
            get;
            set;
        }

        private ISoftwareRevision _softwareRevision;
        public ISoftwareRevision SoftwareRevision
        {
            get
            {
                return _softwareRevision;
            }
            set
            {
                // Makes this segment the owner of the revision's modification controller, then
                // re-checks the segment under the SoftwareRevision property.
                _softwareRevision = value;
                _softwareRevision.ModificationController.Owner = this;
                AdaptMemorySegment(MemoryProperty.SoftwareRevision);
            }
        }

        public string WarningMessage { get; set; }

        /// <summary>
        /// Uses the same property both as the one checked and as the one reported in the modified
        /// event.
        /// </summary>
        private void AdaptMemorySegment(MemoryProperty property)
        {
            AdaptMemorySegment(property, property);
        }

        private void AdaptMemorySegment(MemoryProperty property, MemoryProperty eventTriggeredProperty)
        {
            // When PlausibilityCheckSuppressor has checks turned off, this returns before the end
            // address or size is recomputed, before Status is updated and before the modified
            // event is raised. Those stay as they were until a later change is made with checks
            // enabled.
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return;
            }

            using (new CategoryManager(Categories.MemoryInternalPlausiCheck))
            {
                Status = EnsureDataConsistency(property);
            }

            RaiseModifiedEvent(this, eventTriggeredProperty);
        }

        /// <summary>
        /// Only start, size and end changes recompute a derived field. With size zero the
        /// recomputed end wraps around, but the size test below returns Inconsistent first. The
        /// software revision's own check runs only when the revision, an address field or the type
        /// changed.
        /// </summary>
        private MemorySegmentStatus EnsureDataConsistency(MemoryProperty eProperty)
        {
            bool msInfoUpdated = false;

            if ((eProperty == MemoryProperty.VirtualAddress) || (eProperty == MemoryProperty.Size))
            {
                _endAddress = _virtualAddress + _size - 1;
                msInfoUpdated = true;
            }
            else if (eProperty == MemoryProperty.EndAddress)
            {
                _size = _endAddress - _virtualAddress + 1;
                msInfoUpdated = true;
            }

            if ((_size == 0) || (_virtualAddress > _endAddress))
            {
                return MemorySegmentStatus.Inconsistent;
            }

            bool msDataUpdated = ((eProperty == MemoryProperty.SoftwareRevision) || msInfoUpdated || (eProperty == MemoryProperty.Type));

            if (msDataUpdated && (null != SoftwareRevision) && !SoftwareRevision.PlausibilityCheck())
            {
                return MemorySegmentStatus.Inconsistent;
            }

            return MemorySegmentStatus.Valid;
        }

        /// <summary>
        /// Returns true when checks are suppressed or when there is no software revision; otherwise
        /// the revision's own PlausibilityCheck decides.
        /// </summary>
        public bool CheckPlausibility()
        {
            if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                return true;
            }

            using (new CategoryManager(Categories.MemoryInternalPlausiCheck))
            {
                bool ok = true;
                if (_softwareRevision != null)
                {
                    ok = _softwareRevision.PlausibilityCheck();
                }
                return ok;
            }
        }

        public override MemorySegmentStatus GetStatus()
        {
            MemorySegmentStatus result = GetStatusInternal();
            // Stores the computed result back into the inherited Status.
            Status = result;
            return result;
        }

        private MemorySegmentStatus GetStatusInternal()
        {
            if (_virtualAddress > _endAddress)
            {
                // Virtual address greater than end address.
                return MemorySegmentStatus.Inconsistent;
            }
            if (_size == 0)
            {
                // Size is zero.
                return MemorySegmentStatus.Inconsistent;
            }
            // A non-Valid status set earlier by AdaptMemorySegment is returned as is, even when
            // the addresses now look fine. It therefore persists across GetStatus calls until
            // AdaptMemorySegment recomputes it.
            if (Status != MemorySegmentStatus.Valid)
            {
                return Status;
            }
            // Plausibility check on software revision address and pattern.
            if ((SoftwareRevision != null) && !SoftwareRevision.PlausibilityCheck())
            {
                return MemorySegmentStatus.Inconsistent;
            }
            return MemorySegmentStatus.Valid;
        }

        /// <summary>
        /// Compares two segments if overlapping. If the segments are not overlapping then returns -1 when this segment is before the comparison segment other and 1 when this segment is after other.
        /// </summary>
        /// <param name="other">Other memory segment for comparison.</param>
        /// <returns>Whether the segments are overlapping (0), otherwise -1 or 1 defining whether this segment is before (-1) / after (1) the comparison segment.</returns>
        /// <example>
        ///                             [this1]    [other1]    -1
        /// [this2]    [other2]                                 0
        /// [this3]    [this3]        [other3]    [other3]      1
        /// </example>
        public int GetRelativeOrder(IProjectMemorySegment other)
        {
            // Bounds are inclusive. A segment ending at 0x1FFF, compared with one starting at
            // 0x2000, gives -1. Sharing even one address gives 0.
            if (EndAddress < other.VirtualAddress)
            {
                return -1;
            }
            if (VirtualAddress > other.EndAddress)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Sets the address of the software revision from a string with C, C++ or MASM syntax.
        /// </summary>
        /// <param name="addressString">String defining either a hexadecimal or decimal value.</param>
        /// <returns>true if the address is not null and the string can be converted to a ulong
        /// and the address as ulong has changed; false otherwise.</returns>
        public bool ApplySoftwareRevisionAddress(string addressString)
        {
            bool changed = ApplySoftwareRevisionAddressInternal(addressString);
            // Raises the event only when ApplySoftwareRevisionAddressInternal reports a change.
            // AdaptMemorySegment inside that call has already raised one when checks are enabled,
            // so listeners may see SoftwareRevision twice.
            if (changed)
            {
                RaiseModifiedEvent(this, MemoryProperty.SoftwareRevision);
            }
            return changed;
        }

        /// <summary>
        /// Sets the address of the software revision, creating it, if necessary.
        /// </summary>
        /// <param name="addressString">A string with either hex or decimal ASCII from which to read the address.</param>
        /// <returns>true if a software revision was created or the address changed.</returns>
        private bool ApplySoftwareRevisionAddressInternal(string addressString)
        {
            // Blank input removes the revision, and the method returns true only if there was one
            // to remove.
            if (string.IsNullOrWhiteSpace(addressString))
            {
                bool result = _softwareRevision != null;
                _softwareRevision = null;
                AdaptMemorySegment(MemoryProperty.SoftwareRevision);
                return result;
            }

            ulong address;
            // Text that Converters.TryGetULongValue cannot parse changes nothing and returns
            // false.
            if (Converters.TryGetULongValue(addressString, out address))
            {
                bool changed = false;
                // Creating a new revision counts as a change whatever its address.
                if (_softwareRevision == null)
                {
                    _softwareRevision = new SoftwareRevision(this);
                    changed = true;
                }
                else
                {
                    changed = (_softwareRevision.Address != address);
                }
                _softwareRevision.Address = address;
                AdaptMemorySegment(MemoryProperty.SoftwareRevision);
                return changed;
            }
            return false;
        }

        /// <summary>
        /// Does nothing when no revision exists, so the address must be applied first;
        /// HandleSoftwareRevision in ProjectMemorySegments does them in that order. The pattern is
        /// set here without a modified event or a consistency check.
        /// </summary>
        public void ApplySoftwareRevisionPattern(string patternString)
        {
            if (_softwareRevision != null)
            {
                _softwareRevision.Pattern = patternString;
            }
        }

        /// <summary>
        /// Uses start and size rather than EndAddress. A segment of size zero covers nothing, and a
        /// requested size of zero is treated as one byte. Example: a segment at 0x1000 with size
        /// 0x100 covers 0x10F0 with size 0x10 (last 0x10FF), but not with size 0x11 (last 0x1100).
        /// </summary>
        public bool CoversRange(ulong address, ulong size)
        {
            if (_size == 0)
            {
                return false;
            }
            if (size == 0)
            {
                size = 1;
            }
            ulong lastAddress = address + size - 1;
            ulong segmentStart = _virtualAddress;
            ulong segmentEnd = segmentStart + _size - 1;
            return (address >= segmentStart) && (lastAddress <= segmentEnd);
        }
    }
}
