/*
 * Derives the memory ranges usable for data from a segment layout by copying the accessible
 * segments and cutting reserved ranges out of the copies. createNewValidRanges filters a layout
 * with IsAccessible and deep-copies each kept segment. DeleteCoveredRanges then trims, splits or
 * removes those copies, using GetOverlappedRange for each reserved range. Segment ends are treated
 * as inclusive, ADDRESS + SIZE - 1, throughout. The copies matter because DeleteCoveredRanges
 * changes ADDRESS and SIZE in place.
 */
using System.Xml.Serialization;
using System.IO;
using System;
using System.Collections.Generic;

namespace Dorsavel.ETKDevice
{
    internal class MemoryLayoutHandler
    {
        /// <summary>
        /// Only the first ETK_XETK_ACCESS entry decides accessibility. A segment without
        /// IF_DATA_ETK_XETK or without access entries counts as not accessible.
        /// </summary>
        protected bool IsAccessible(MEMORY_SEGMENT segment)
        {
            if (segment.IF_DATA_ETK_XETK == null)
                return false;
            if (segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS == null)
                return false;
            if (segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE == xetkAccessType.NOT_MAPPED
                )
                return false;
            return true;
        }

        /// <summary>
        /// Round-trips the segment through XmlSerializer, which builds a new object graph from the
        /// XML, so callers can change the result without touching the source layout.
        /// </summary>
        protected MEMORY_SEGMENT createDeepCopy(MEMORY_SEGMENT segment)
        {
            if (segment == null)
                return null;

            String xmlString = null;
            using (StringWriter writer = new StringWriter())
            {
                writer.NewLine = "";
                XmlSerializer s = new XmlSerializer(typeof (MEMORY_SEGMENT));
                s.Serialize(writer, segment);
                xmlString = writer.ToString();
                writer.Close();
            }
            MEMORY_SEGMENT newSegment = null;
            using (StringReader reader = new StringReader(xmlString))
            {
                XmlSerializer s = new XmlSerializer(typeof (MEMORY_SEGMENT));
                newSegment = (MEMORY_SEGMENT) s.Deserialize(reader);
                reader.Close();
            }

            return newSegment;
        }

        /// <summary>
        /// Returns the first segment whose inclusive range holds the address, or null; e.g. ADDRESS
        /// 0x1000 with SIZE 0x100 covers 0x1000 through 0x10FF.
        /// </summary>
        public MEMORY_SEGMENT GetMemorySegmentFor(UInt64 address, MEMORY_SEGMENT[] layout)
        {
            foreach (MEMORY_SEGMENT currentSegment in layout)
            {
                UInt64 curAddress = currentSegment.ADDRESS;
                UInt64 curAddressEnd = curAddress + currentSegment.SIZE - 1;

                if (address >= curAddress && address <= curAddressEnd)
                    return currentSegment;
            }
            return null;
        }
        public MEMORY_SEGMENT GetMemorySegmentFor(UInt64 address, List<MEMORY_SEGMENT> layout)
        {
            foreach (MEMORY_SEGMENT currentSegment in layout)
            {
                UInt64 curAddress = currentSegment.ADDRESS;
                UInt64 curAddressEnd = curAddress + currentSegment.SIZE - 1;

                if (address >= curAddress && address <= curAddressEnd)
                    return currentSegment;
            }
            return null;
        }

        /// <summary>
        /// Intersects the two inclusive ranges by taking the later start and the earlier end.
        /// Example: segment 0x1000 size 0x100 and reserved 0x1080 length 0x100 give start 0x1080,
        /// end 0x10FF, length 0x80. Returns null when either input is null or empty, or when the
        /// ranges are disjoint so the end falls before the start.
        /// </summary>
        public ReservedRange GetOverlappedRange(MEMORY_SEGMENT segment, ReservedRange reserved)
        {
            if (segment == null || reserved == null
             || segment.SIZE == 0 || reserved.Length == 0)
                return null;

            UInt64 curAddress = segment.ADDRESS;
            UInt64 curAddressEnd = segment.ADDRESS + segment.SIZE - 1;

            UInt64 rsvdAddr = reserved.StartAddress;
            UInt64 rsvdAddrEnd = reserved.StartAddress + reserved.Length - 1;

            UInt64 ovlAddress = 0, ovlAddrEnd = 0, ovlLength = 0;

            if (curAddress >= rsvdAddr)
                ovlAddress = curAddress;
            else
                ovlAddress = rsvdAddr;

            if (curAddressEnd <= rsvdAddrEnd)
                ovlAddrEnd = curAddressEnd;
            else
                ovlAddrEnd = rsvdAddrEnd;

            if (ovlAddrEnd >= ovlAddress)
                ovlLength = ovlAddrEnd - ovlAddress + 1;

            if (ovlLength > 0)
                return new ReservedRange(ovlAddress, ovlLength);
            return null;
        }

        public List<MEMORY_SEGMENT> createNewValidRanges(MEMORY_SEGMENT[] layout)
        {
            List<MEMORY_SEGMENT> copiedSegments = new List<MEMORY_SEGMENT>();
            foreach (MEMORY_SEGMENT curSeg in layout)
            {
                if (IsAccessible(curSeg))
                {
                    MEMORY_SEGMENT copiedSeg = createDeepCopy(curSeg);
                    if (copiedSeg != null)
                        copiedSegments.Add(copiedSeg);
                }
            }
            return copiedSegments;
        }

        public void DeleteCoveredRanges(List<MEMORY_SEGMENT> layout, List<ReservedRange> reserved)
        {
            if (layout == null || reserved == null)
                return;

            // Each reserved range is applied to the layout as the previous range left it, so
            // segments split off earlier are also checked against later ranges.
            foreach (ReservedRange curReserved in reserved)
            {
                List<MEMORY_SEGMENT> deletableSegments = new List<MEMORY_SEGMENT>();
                List<MEMORY_SEGMENT> addableSegments = new List<MEMORY_SEGMENT>();
                foreach (MEMORY_SEGMENT curLayout in layout)
                {
                    ReservedRange overlapped = this.GetOverlappedRange(curLayout, curReserved);
                    if (overlapped != null)
                    {
                        UInt64 curEnd = curLayout.ADDRESS + curLayout.SIZE - 1;
                        UInt64 ovlEnd = overlapped.StartAddress + overlapped.Length - 1;

                        // The overlap always lies inside the segment, so four cases remain: it
                        // covers all of it (remove), only its start (trim the front), only its end
                        // (trim the back) or only its middle (split).
                        if (overlapped.StartAddress == curLayout.ADDRESS
                         && overlapped.Length == curLayout.SIZE)
                        {
                            deletableSegments.Add(curLayout);
                        }
                        else if (overlapped.StartAddress == curLayout.ADDRESS)
                        {
                            curLayout.SIZE -= overlapped.Length;
                            curLayout.ADDRESS += overlapped.Length;
                        }
                        else if (ovlEnd == curEnd)
                        {
                            curLayout.SIZE -= overlapped.Length;
                        }
                        else
                        {
                            // Split example: segment 0x1000 size 0x100 and overlap 0x1040 length
                            // 0x20 leave this segment at 0x1000 size 0x40 and a copy at 0x1060
                            // size 0xA0. The copy is taken before SIZE changes, so both halves
                            // keep the original's other settings.
                            MEMORY_SEGMENT newSeg = createDeepCopy(curLayout);
                            curLayout.SIZE = overlapped.StartAddress - curLayout.ADDRESS;
                            newSeg.ADDRESS = ovlEnd + 1;
                            newSeg.SIZE = curEnd - newSeg.ADDRESS + 1;
                            addableSegments.Add(newSeg);

                            
                        }
                    }
                }
                // Removals and additions wait until the inner loop ends, because changing a List
                // while a foreach enumerates it throws InvalidOperationException.
                foreach (MEMORY_SEGMENT delSeg in deletableSegments)
                {
                    layout.Remove(delSeg);
                }
                foreach (MEMORY_SEGMENT addSeg in addableSegments)
                {
                    layout.Add(addSeg);
                }

            }
        }

    }
}
