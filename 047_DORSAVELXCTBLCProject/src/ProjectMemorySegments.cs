/*
 * Keeps a project's list of memory segments and moves them to and from the global ETK_XETK_DATA
 * structure. ExtractData builds a fresh MEMORY_SEGMENT array from the list. It can drop
 * non-downloadable segments and retype some for download. Populate reads such an array back:
 * CreateMemorySegment matches each entry to an existing segment by start address and size,
 * software revision and write-mode data are then applied, and the list is sorted. Segments can
 * also be built from memory descriptors and looked up by name, range or type. Each is linked back
 * to this list as its owner, so its name checks can search the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public class ProjectMemorySegments : MemorySegmentsBase<IProjectMemorySegment, IProjectData>, IProjectMemorySegments
    {
        public event VoidEventHandler MemorySegmentListModified;

        public ProjectMemorySegments(IProjectData projectData)
            : base(projectData)
        {
        }

        public ProjectMemorySegments()
        {
        }

        /// <summary>
        /// Gives each segment this list as its Owner, which the segment's Name setter searches for
        /// duplicate names.
        /// </summary>
        protected override void SetOwningList(IProjectMemorySegment segment)
        {
            segment.Owner = this;
        }

        /// <summary>
        /// Replaces the array on pOhi as a whole, in list order; nothing already on it is kept.
        /// </summary>
        public void ExtractData(global::ETK_XETK_DATA pOhi, bool useForDownload)
        {
            List<global::MEMORY_SEGMENT> ohiSegmentList = new List<global::MEMORY_SEGMENT>();

            foreach (IProjectMemorySegment projectSegment in MemorySegment)
            {
                // For download, segments whose IsDownloadable is false are logged and left out.
                // This includes the flash data types that HandleWriteAtDataUpdate assigns.
                if (useForDownload && !projectSegment.IsDownloadable)
                {
                    ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment.ReservedIgnored", LoggingLevel.Info, projectSegment.Name);
                    continue;
                }

                global::MEMORY_SEGMENT ohiSegment = new global::MEMORY_SEGMENT();
                // Created before the converter and revision calls, because
                // ExtractMemorySegmentSoftwareRevision writes into it.
                ohiSegment.IF_DATA_ETK_XETK = new global::IF_DATA_ETK_XETK();

                OhiXctDataConverter.GetCommonMemorySegmentData(ohiSegment, projectSegment as ProjectMemorySegment);
                ExtractMemorySegmentSoftwareRevision(ohiSegment, projectSegment);

                // Runs after the common data is copied, so its PRG_TYPE overrides the one the
                // converter set.
                if (useForDownload)
                {
                    AdaptMemorySegmentTypeForDownload(ohiSegment, projectSegment);
                }

                ohiSegmentList.Add(ohiSegment);
            }

            pOhi.MEMORY_SEGMENTS = ohiSegmentList.ToArray();
        }

        private void AdaptMemorySegmentTypeForDownload(global::MEMORY_SEGMENT ohiSegment, IProjectMemorySegment xctSegment)
        {
            // The resource key is built from the text: "Seram" gives
            // Text.MemorySegment.SeramReplaced.
            Action<string, global::prgType> PrintAndAdapt = (text, type) =>
            {
                ServiceProxy.Logging.AddResourceEntry("Text.MemorySegment." + text + "Replaced", LoggingLevel.Info, xctSegment.Name);
                ohiSegment.PRG_TYPE = type;
            };

            // Types not listed here keep the PRG_TYPE the converter gave.
            if (xctSegment.Type == MemorySegmentType.OfflineData || xctSegment.Type == MemorySegmentType.ReferenceOfflineData)
            {
                PrintAndAdapt("OfflineData", global::prgType.RAM_DATA);
            }
            else if (xctSegment.Type == MemorySegmentType.CalibrationVariableData)
            {
                PrintAndAdapt("CalibrationVar", global::prgType.DATA_XDATA);
            }
            else if (xctSegment.Type == MemorySegmentType.CalibrationFlashDataType)
            {
                PrintAndAdapt("CalibrationVarFlash", global::prgType.RAM_DATA); // Not supported.
            }
            else if (xctSegment.Type == MemorySegmentType.SeramData)
            {
                PrintAndAdapt("Seram", global::prgType.DATA_XDATA);
            }
        }

        private void ExtractMemorySegmentSoftwareRevision(global::MEMORY_SEGMENT ohiSegment, IProjectMemorySegment xctSpecific)
        {
            // Segments without a software revision get no SOFTWARE_REVISION entry.
            if (xctSpecific.SoftwareRevision == null)
            {
                return;
            }

            var ohiSoftware = new global::IF_DATA_ETK_XETKSOFTWARE_REVISION();
            ohiSoftware.Address = xctSpecific.SoftwareRevision.Address;
            ohiSoftware.Pattern = xctSpecific.SoftwareRevision.Pattern;
            ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION = ohiSoftware;
        }

        public void Populate(global::ETK_XETK_DATA pOhi, bool overwriteProjectData)
        {
            // When overwriteProjectData is false, the existing segments are kept for
            // CreateMemorySegment to match, and only the missing ones are built from the input.
            if (overwriteProjectData)
            {
                MemorySegment.Clear();
            }
            if (null != pOhi.MEMORY_SEGMENTS)
            {
                int nSegments = pOhi.MEMORY_SEGMENTS.Length;
                for (int n = 0; n < nSegments; ++n)
                {
                    global::MEMORY_SEGMENT ohiSegment = pOhi.MEMORY_SEGMENTS[n];
                    // The count before the call tells whether CreateMemorySegment added a new
                    // segment; an unchanged count means an existing segment matched.
                    int segmentCount = MemorySegment.Count;
                    ProjectMemorySegment memSegmentData = CreateMemorySegment(ohiSegment, overwriteProjectData) as ProjectMemorySegment;
                    // An existing segment (CreateMemorySegment added none) that is not overwritten
                    // keeps its revision and type too.
                    if (!overwriteProjectData && MemorySegment.Count == segmentCount)
                    {
                        continue;
                    }
                    // The revision address passes through its decimal text form, because
                    // ApplySoftwareRevisionAddress takes a string.
                    HandleSoftwareRevision(memSegmentData, ohiSegment);
                    // This runs after the common data is set, so a DATA write mode can
                    // override the type the converter assigned.
                    HandleWriteAtDataUpdate(memSegmentData, ohiSegment);
                }
            }
            // Sorting happens even when the input holds no segments.
            MemorySegment.Sort(new MemorySegmentComparer());
        }

        private void HandleSoftwareRevision(ProjectMemorySegment projectSegment, global::MEMORY_SEGMENT ohiSegment)
        {
            if ((ohiSegment.IF_DATA_ETK_XETK != null) && (ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION != null))
            {
                projectSegment.ApplySoftwareRevisionAddress(
                    ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION.Address.ToString());
                projectSegment.ApplySoftwareRevisionPattern(
                    ohiSegment.IF_DATA_ETK_XETK.SOFTWARE_REVISION.Pattern);
            }
        }

        /// <summary>
        /// With overwriteProjectData false, a matched segment is returned unchanged. A new segment
        /// is added to the list first, still with zero address and size, and gets its data from the
        /// converter afterwards.
        /// </summary>
        public IProjectMemorySegment CreateMemorySegment(global::MEMORY_SEGMENT ohiSegment, bool overwriteProjectData)
        {
            // Match against pair {address, size} to account for same starting address but different size, for example serams due to mirroring
            ProjectMemorySegment projectSegment = GetMatchingMemorySegment(ohiSegment.ADDRESS, ohiSegment.SIZE) as ProjectMemorySegment;
            if (projectSegment == null)
            {
                projectSegment = new ProjectMemorySegment(this);
                Add(projectSegment);

                // Always overwrite data for new segments.
                overwriteProjectData = true;
            }

            if (overwriteProjectData)
            {
                OhiXctDataConverter.SetCommonMemorySegmentData(ohiSegment, projectSegment);
            }

            return projectSegment;
        }

        /// <summary>
        /// Both values must be equal, and the first match in list order wins. Overlapping or
        /// containing segments do not match.
        /// </summary>
        public IProjectMemorySegment GetMatchingMemorySegment(ulong address, ulong size)
        {
            foreach (IProjectMemorySegment projectSegment in MemorySegment)
            {
                if (projectSegment.VirtualAddress == address && projectSegment.Size == size)
                {
                    return projectSegment as ProjectMemorySegment;
                }
            }

            return null;
        }

        /// <summary>
        /// The first segment whose CoversRange accepts the range wins; segments of size zero never
        /// match.
        /// </summary>
        public IProjectMemorySegment FindContainingSegment(ulong address, ulong size)
        {
            foreach (IProjectMemorySegment projectSegment in MemorySegment)
            {
                if (projectSegment.CoversRange(address, size))
                {
                    return projectSegment;
                }
            }
            return null;
        }

        public void RemoveMemorySegment(IProjectMemorySegment projectSegment)
        {
            MemorySegment.Remove(projectSegment);
        }

        #region Implement loading of descriptors
        public IProjectMemorySegment GetCorrespondingMemorySegment(DORSAVEL.XCT.BLC.Model.IMemoryDescriptor descriptor)
        {
            ProjectMemorySegment s = GetMatchingMemorySegment(descriptor.Address, descriptor.Size) as ProjectMemorySegment;
            if (s == null)
            {
                // If no segment with matching parameters exists, create it.
                s = new ProjectMemorySegment(this);
                Add(s);
            }

            // The name goes through the validated setter. An invalid or duplicate name is logged,
            // and the segment keeps its previous name, which is null for a new segment.
            s.Name = descriptor.Name;
            s.Type = ConvertDescriptorType(descriptor.DefaultType);
            s.Location = MemorySegmentLocation.Extern;
            // The internal setters write start, size and end without events or consistency checks,
            // so the end is computed here: address 0x1000 with size 0x100 gives end 0x10FF.
            s.SetVirtualInternal(descriptor.Address);
            s.SetSizeInternal(descriptor.Size);
            s.SetEndInternal(s.VirtualAddress + s.Size - 1);
            s.Description = descriptor.Description;
            return s;
        }

        /// <summary>
        /// Only CalibrationData and OfflineData get their own types, and these two are the types
        /// GetMatchingSegment looks for. Every other descriptor type becomes Other.
        /// </summary>
        private MemorySegmentType ConvertDescriptorType(DORSAVEL.XCT.BLC.Model.MemoryDescriptorType m)
        {
            switch (m)
            {
                case DORSAVEL.XCT.BLC.Model.MemoryDescriptorType.CalibrationData:
                    return MemorySegmentType.MEMORY_SEGMENT_2;
                case DORSAVEL.XCT.BLC.Model.MemoryDescriptorType.OfflineData:
                    return MemorySegmentType.MEMORY_SEGMENT_3;
                case DORSAVEL.XCT.BLC.Model.MemoryDescriptorType.Checksum:
                case DORSAVEL.XCT.BLC.Model.MemoryDescriptorType.FlashCode:
                case DORSAVEL.XCT.BLC.Model.MemoryDescriptorType.Calibration:
                    return MemorySegmentType.Other;
                default:
                    return MemorySegmentType.Other;
            }
        }

        #endregion

        public IProjectMemorySegment CreateNewMemorySegment()
        {
            // The new segment keeps the constructor defaults: no name and size zero.
            ProjectMemorySegment memorySegment = new ProjectMemorySegment(this);
            this.Add(memorySegment);
            return memorySegment;
        }

        private void HandleWriteAtDataUpdate(ProjectMemorySegment projectSegment, global::MEMORY_SEGMENT ohiSegment)
        {
            // Only DATA segments with an explicitly specified write mode are retyped.
            // Unknown modes leave the type unchanged.
            if (ohiSegment.PRG_TYPE != global::prgType.DATA)
            {
                return;
            }
            if (ohiSegment.IF_DATA_ETK_XETK == null
                || !ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATESpecified)
            {
                return;
            }
            // These three types count as reserved in ProjectMemorySegment, so ExtractData leaves
            // the retyped segments out for download. Setting Type also re-runs the segment's
            // consistency check.
            switch (ohiSegment.IF_DATA_ETK_XETK.WRITE_AT_DATA_UPDATE)
            {
                case global::IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.USE_FILE:
                    projectSegment.Type = MemorySegmentType.CalibrationFlashDataClassic;
                    break;
                case global::IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.USE_ECU_FLASH:
                    projectSegment.Type = MemorySegmentType.CalibrationFlashDataPost;
                    break;
                case global::IF_DATA_ETK_XETKWRITE_AT_DATA_UPDATE.ERASE:
                    projectSegment.Type = MemorySegmentType.CalibrationFlashDataPre;
                    break;
            }
        }

        /// <summary>
        /// Checks whether a memory segment of the given type exists in project data.
        /// </summary>
        public bool HasTypedMemorySegment(MemorySegmentType type)
        {
            foreach (IProjectMemorySegment ms in MemorySegment)
            {
                if (ms.Type == type)
                {
                    return true;
                }
            }
            return false;
        }

        public void Sort()
        {
            // Uses the same comparer that Populate applies after loading.
            MemorySegment.Sort(new MemorySegmentComparer());
        }

        public IProjectMemorySegment FindSegmentByName(string name)
        {
            // The match is case-insensitive and the first one wins. ProjectMemorySegment's Name
            // setter uses this to reject names already in use.
            foreach (IProjectMemorySegment p in MemorySegment)
            {
                if (0 == String.Compare(name, p.Name, true))
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first memory segment in a download dependent range that overlaps with
        /// the range of the provided calibration handle.
        /// Returns null when none is found.
        /// </summary>
        /// <param name="handle">Handle providing the range address/size</param>
        /// <returns></returns>
        public IProjectMemorySegment GetMatchingSegment(ICalibrationHandle handle)
        {
            foreach (IProjectMemorySegment p in MemorySegment)
            {
                if (p.Type == MemorySegmentType.MEMORY_SEGMENT_3
                    || p.Type == MemorySegmentType.MEMORY_SEGMENT_2)
                {
                    // Tests for overlap by intersecting inclusive ranges: start is the larger of
                    // the two starts and end the smaller of the two ends. Example: a segment at
                    // 0x1000..0x10FF and a handle at 0x10F0 with size 0x20 (last 0x110F) give
                    // 0x10F0..0x10FF, so they overlap. A handle at 0x1100 gives a start of 0x1100,
                    // above the end of 0x10FF, so there is no match.
                    ulong start = (p.VirtualAddress > handle.EmulatedAddress)
                        ? p.VirtualAddress
                        : handle.EmulatedAddress;
                    ulong end = (p.EndAddress < (handle.EmulatedAddress + handle.Size - 1))
                        ? p.EndAddress
                        : handle.EmulatedAddress + handle.Size - 1;
                    if (start <= end)
                    {
                        return p;
                    }
                }
            }
            return null;
        }

        public void RaiseMemorySegmentListModifiedEvent()
        {
            // The event can only be raised inside this class, and this method is the only place
            // here that raises it.
            if (MemorySegmentListModified != null)
            {
                MemorySegmentListModified();
            }
        }
    }
}
