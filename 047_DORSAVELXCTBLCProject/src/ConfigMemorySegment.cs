using DORSAVEL.XCT.HAC.Project;
using System;
using System.Collections.Generic;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;

    /// <summary>
    /// Config memory segment implements the get information about the memory segment and its status.
    /// </summary>
    public class ConfigMemorySegment : MemorySegmentBase, IConfigMemorySegment
    {
        #region Private Data

        /// <summary>
        /// Project memory segment
        /// </summary>
        private ProjectMemorySegment _projectMemorySegment;

        /// <summary>
        /// Memory segment access
        /// </summary>
        private MemorySegmentAccess _access;

        /// <summary>
        /// Physical address
        /// </summary>
        private ulong _physicalAddress;

        /// <summary>
        /// Trace windows
        /// </summary>
        private IList<ITraceWindow> _traceWindows = new List<ITraceWindow>();

        #endregion

        /// <summary>
        /// Constructor of config memory segment
        /// </summary>
        /// <param name="owner">Owner of segment</param>
        /// <param name="projectSegment">Project segment</param>
        public ConfigMemorySegment(ConfigMemorySegments owner, ProjectMemorySegment projectSegment)
            : base(owner)
        {
            Owner = owner;
            _projectMemorySegment = projectSegment;
            RegisterProjectSegmentEvents();
            _access = MemorySegmentAccess.PROGRAM;
            _physicalAddress = 0;
        }
        #region Properties

        /// <summary>
        /// Memory segment access
        /// </summary>
        public MemorySegmentAccess Access
        {
            get => _access;
            set
            {
                if (_access != value)
                {
                    _access = value;
                    CheckPlausibility(MemoryProperty.Access);
                    ModificationController.Modified = true;
                    RaiseModifiedEvent(this, MemoryProperty.Access);
                }
            }
        }

        /// <summary>
        /// Internal set of access
        /// </summary>
        /// <param name="access">Memory segment access</param>
        public void SetAccessInternal(MemorySegmentAccess access)
        {
            _access = access;
        }

        /// <summary>
        /// Physical address
        /// </summary>
        public ulong PhysicalAddress
        {
            get => _physicalAddress;
            set
            {
                if (_physicalAddress != value)
                {
                    _physicalAddress = value;
                    CheckPlausibility(MemoryProperty.PhysicalAddress);
                    ModificationController.Modified = true;
                    RaiseModifiedEvent(this, MemoryProperty.PhysicalAddress);
                }
            }
        }

        /// <summary>
        /// Internal set of physical address
        /// </summary>
        /// <param name="physicalAddress">Physical address</param>
        public void SetPhysicalAddressInternal(ulong physicalAddress)
        {
            _physicalAddress = physicalAddress;
        }

        /// <summary>
        /// Owner
        /// </summary>
        public IConfigMemorySegments Owner { get; set; }

        /// <summary>
        /// Project memory segment
        /// </summary>
        public IProjectMemorySegment ProjectMemorySegment
        {
            get
            {
                return _projectMemorySegment;
            }
            set
            {
                if (_projectMemorySegment != null)
                {
                    DeregisterProjectSegmentEvents();
                }
                _projectMemorySegment = value as ProjectMemorySegment;
                if (_projectMemorySegment != null)
                {
                    RegisterProjectSegmentEvents();
                }
            }
        }

        private void DeregisterProjectSegmentEvents()
        {
            _projectMemorySegment.MemorySegmentModified -= OnProjectSegmentModified;
            _projectMemorySegment.VirtualAddressModified -= OnVirtualAddressModified;
        }

        private void RegisterProjectSegmentEvents()
        {
            _projectMemorySegment.MemorySegmentModified += OnProjectSegmentModified;
            _projectMemorySegment.VirtualAddressModified += OnVirtualAddressModified;
        }

        /// <summary>
        /// Any change on the project segment triggers a plausibility check of all owner segments
        /// and marks the configuration modified.
        /// </summary>
        private void OnProjectSegmentModified(IMemorySegmentBase segment, MemoryProperty property)
        {
            Owner.PlausibilityCheck();
            ModificationController.Modified = true;
            RaiseModifiedEvent(this, property);
        }

        /// <summary>
        /// Status
        /// </summary>
        public override MemorySegmentStatus Status 
        {
            // A non-valid project status takes priority; the segment's own status only shows when
            // the project segment is valid.
            get => _projectMemorySegment.Status != MemorySegmentStatus.Valid ? _projectMemorySegment.Status : base.Status;
            set => base.Status = value;
        }

        /// <summary>
        /// Keeps a physical address that mirrors the virtual address in step with it. A physical
        /// address that was set separately is left as it is, and nothing is marked modified or
        /// raised.
        /// </summary>
        private void OnVirtualAddressModified(ulong oldAddress, ulong newAddress)
        {
            if (_physicalAddress == oldAddress)
            {
                _physicalAddress = newAddress;
            }
        }

        /// <summary>
        /// Trace window
        /// </summary>
        public IList<ITraceWindow> TraceWindows
        {
            get { return _traceWindows; }
            set
            {
                // Null is replaced with an empty list, and every window is pointed back at this
                // segment.
                _traceWindows = value ?? new List<ITraceWindow>();
                foreach (var tw in _traceWindows)
                {
                    tw.ConfigMemorySegment = this;
                }

            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Set plausibilities
        /// </summary>
        /// <param name="eProperty">Property</param>
        private void CheckPlausibility(MemoryProperty eProperty)
        {
            // With checks suppressed, the status is not updated and no consistency step runs; the
            // property setters still mark the configuration modified.
            if (PlausibilityCheckSuppressor.PlausiCheckEnabled)
            {
                using (var mgr = new CategoryManager(Categories.Client))
                {
                    Status = EnsureDataConsistency(eProperty);
                    Owner.PlausibilityCheck();
                }
            }
        }

        /// <summary>
        /// Returns the project segment status if it is not valid, otherwise the own status.
        /// </summary>
        /// <returns>Memory segment status</returns>
        public override MemorySegmentStatus GetStatus()
        {
            MemorySegmentStatus segmentStatus = _projectMemorySegment.GetStatus();
            return segmentStatus != MemorySegmentStatus.Valid ? segmentStatus : Status;
        }

        /// <summary>
        /// Calculates physical offset for a given address
        /// </summary>
        /// <param name="originAddress">Origin address</param>
        /// <returns>New address</returns>
        public ulong CalculatePhysicalOffset(ulong originAddress)
        {
            // A physical address of 0 means no mapping, so the address is returned unchanged.
            ulong physicalBaseAddress = PhysicalAddress;
            if (physicalBaseAddress == 0)
            {
                return originAddress;
            }

            // Only addresses inside the virtual range are moved; addresses outside it pass through
            // unchanged.
            if (_projectMemorySegment.VirtualAddress <= originAddress && _projectMemorySegment.EndAddress >= originAddress)
            {
                // Example: virtual 0x8000, physical 0x1000 gives distance 0x7000, so 0x8010 maps
                // to 0x1010. When physical is above virtual, the distance is negative and is added
                // instead.
                var distance = (long)(_projectMemorySegment.VirtualAddress - physicalBaseAddress);
                if (distance >= 0)
                {
                    return originAddress - (ulong)distance;
                }

                var neg = (ulong)(distance * -1);
                return originAddress + neg;
            }

            return originAddress;
        }

        /// <summary>
        /// Gets the relative order of this segment compared to another config segment
        /// </summary>
        /// <param name="other">other segment</param>
        /// <returns>
        /// 0 if segments overlays
        /// less than 0 if this instance precedes other in the sort order
        /// greater than 0 if this instance follows other config segment in the sort order
        /// </returns>
        public int GetRelativeOrder(IConfigMemorySegment other)
        {
            // A segment of Size 0 wraps below its start address here, because the arithmetic is
            // unsigned.
            ulong thisEnd = _physicalAddress + _projectMemorySegment.Size - 1;
            ulong otherEnd = other.PhysicalAddress + other.ProjectMemorySegment.Size - 1;

            // Overlapping physical ranges count as equal order, 0. Otherwise the order comes from
            // the project segments, not from the physical addresses.
            return (_physicalAddress >= other.PhysicalAddress && _physicalAddress <= otherEnd)
                   || (other.PhysicalAddress >= _physicalAddress && other.PhysicalAddress <= thisEnd)
                ? 0 : _projectMemorySegment.GetRelativeOrder(other.ProjectMemorySegment);
        }
        
        /// <summary>
        /// Ensures that the config & project segment data is consistent.
        /// </summary>
        /// <param name="eProperty">Changed Property</param>
        /// <returns>current MemorySegmentStatus</returns>
        private MemorySegmentStatus EnsureDataConsistency(MemoryProperty eProperty)
        {
            // Switching to Ignore with no physical address set makes the physical address equal
            // to the virtual address. The status returned is always Valid.
            if (eProperty == MemoryProperty.Access && _access == MemorySegmentAccess.Ignore && _physicalAddress == 0)
            {
                _physicalAddress = _projectMemorySegment.VirtualAddress;
            }

            return MemorySegmentStatus.Valid;
        }
        
        /// <summary>
        /// Checks whether the current segment contains the given address range (physical address)
        /// </summary>
        /// <param name="address">Start address</param>
        /// <param name="size">Size</param>
        /// <param name="usePhysicalAddress">true if physical range should be checked, virtual range otherwise</param>
        /// <returns>True if the segment contains the whole range, false otherwise</returns>
        public bool CoversRange(ulong address, ulong size, bool usePhysicalAddress)
        {
            if (_projectMemorySegment.Size == 0)
            {
                return false;
            }

            // A size of 0 is treated as a single byte, so a bare address can be tested.
            if (size == 0)
            {
                size = 1;
            }

            // Example: address 0x100 and size 0x10 give a required end of 0x10F, inclusive.
            var requiredEnd = address + size - 1;

            if (usePhysicalAddress)
            {
                var physicalBaseAddress = PhysicalAddress;
                var physicalEndAddress = physicalBaseAddress + _projectMemorySegment.Size - 1;
                return address >= physicalBaseAddress && requiredEnd <= physicalEndAddress;
            }
            // The virtual range check is left to the project segment.
            return _projectMemorySegment.CoversRange(address, size);
        }
        #endregion
    }
}
