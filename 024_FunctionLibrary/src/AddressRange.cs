using System.Collections.Generic;
using System.Linq;

namespace FunctionLibrary
{
    /// <summary>
    /// Range of addresses with both ends inclusive, plus the list of seizures (owners) that occupy
    /// it.
    /// </summary>
    public class AddressRange : IAddressRange
    {
        private ulong m_ulStartAddress;
        private ulong m_ulEndAddress;
        private List<object> m_pSeizures;

        public AddressRange(ulong ulStartAddress, ulong ulEndAddress)
        {
            m_pSeizures = new List<object>();

            m_ulStartAddress = ulStartAddress;
            m_ulEndAddress = ulEndAddress;
        }

        public ulong StartAddress { get => m_ulStartAddress; set => m_ulStartAddress = value; }

        public ulong EndAddress { get => m_ulEndAddress; set => m_ulEndAddress = value; }
        /// <summary>
        /// Both ends count, so 0x1000..0x10FF has size 0x100. In an unchecked context,
        /// 0..ulong.MaxValue wraps to 0.
        /// </summary>
        public ulong Size { get => m_ulEndAddress - m_ulStartAddress + 1; }

        /// <summary>
        /// Returns the live list, not a copy, so adding to it changes this range.
        /// </summary>
        public List<object> Seizures { get => m_pSeizures; }

        public void AddSeizure(object pSeizure)
        {
            m_pSeizures.Add(pSeizure);
        }

        public void AddSeizures(List<object> pSeizures)
        {
            m_pSeizures.AddRange(pSeizures);
        }

        public bool IsSeized { get => m_pSeizures.Count > 0; }
        public bool IsSeizedOnce { get => m_pSeizures.Count == 1; }       
        public bool IsSeizedMultiple { get => m_pSeizures.Count > 1; }

        /// <summary>
        /// Checks if the given address range intersects this address range (its seizures are NOT taken into account, i.e. only the address space will be checked).
        /// </summary>
        /// <param name="pCheck">Object instance whose start and end address will be compared against this address range.</param>
        /// <returns>TRUE if there are ranges intersecting, FALSE if there are no ranges intersecting.</returns>
        public bool Intersects(IAddressRange pCheck)
        {
            // Both ends are inclusive, so 0x10..0x20 and 0x20..0x30 intersect at 0x20.
            return StartAddress <= pCheck.EndAddress && pCheck.StartAddress <= EndAddress;
        }

        public IAddressRange GetIntersection(IAddressRange otherRange) //this = Range1, otherRange = Range2
        {
            // Returns null for disjoint ranges, so callers must check before using the result.
            if (this.m_ulEndAddress < otherRange.StartAddress || this.m_ulStartAddress > otherRange.EndAddress)
            {
                return null;
            }

            ulong startResultAddress = AddressRange.Max(this.m_ulStartAddress, otherRange.StartAddress);
            ulong endResultAddress = AddressRange.Min(this.m_ulEndAddress, otherRange.EndAddress);

            return new AddressRange(startResultAddress, endResultAddress);
        }

        private static ulong Max (ulong firstAddress, ulong secondAddress)
        {
            if (firstAddress > secondAddress)
            {
                return firstAddress;
            }
            return secondAddress;
        }

        private static ulong Min (ulong firstAddress, ulong secondAddress)
        {
            if (firstAddress < secondAddress)
            {
                return firstAddress;
            }
            return secondAddress;
        }

        /// <summary>
        /// Creates subranges out of the range by where pIntersectingRange intersects.
        /// Seizures are assigned to those subranges, were they are included in the subrange.
        /// </summary>
        /// <param name="pIntersectingRange">The intersecting range which defines the starting point for the subnets.</param>
        /// <returns>A list with all created subranges. All subranges with the seizures are always reassigned to the subranges through this method.
        /// No further clean up for the seizued ranges are necessary. </returns>
        public List<IAddressRange> SplitToSubranges(IAddressRange pIntersectingRange)
        {
            List<IAddressRange> subranges = new List<IAddressRange>();

            // Callers must pass an intersecting range, because the common part is always added.
            // The order front, common, back keeps the pieces in ascending address order.
            AddExclusiveSubrangeFront(subranges, pIntersectingRange);
            AddCommonSubrange(subranges, pIntersectingRange);
            AddExclusiveSubrangeBack(subranges, pIntersectingRange);

            return subranges;
        }

        /// <summary>
        /// Returns the parts of this range outside pIntersectingRange, each with this range's
        /// seizures. For example, 0x100..0x1FF minus 0x140..0x17F gives 0x100..0x13F and
        /// 0x180..0x1FF. The list is empty when this range is fully inside.
        /// </summary>
        public List<IAddressRange> SubtractRange(IAddressRange pIntersectingRange)
        {
            List<IAddressRange> subranges = new List<IAddressRange>();

            AddExclusiveSubrangeFront(subranges, pIntersectingRange);
            AddExclusiveSubrangeBack(subranges, pIntersectingRange);

            return subranges;
        }

        /// <summary>
        /// Returns whether a given set of ranges is completely covered by seizures from another given cover set.
        /// </summary>
        /// <param name="rangeSet">The list of ranges that should be checked for completeness in the cover set.</param>
        /// <param name="cover">The cover set for the range set with the ranges to check.</param>
        /// <param name="notCovered">The ranges from the rangeSet that where not completely covered.</param>
        /// <returns>True if the given rangeset is completely covered, false if not.</returns>
        public static bool RangeSetCompletelyCovered(List<IAddressRange> rangeSet, List<IAddressRange> cover, out List<IAddressRange> notCovered)
        {
            // Works on a copy so the caller's rangeSet is left unchanged.
            List<IAddressRange> rangesToCheck = new List<IAddressRange>(rangeSet);

            // Stops early once every range is used up, even if covers remain.
            for(int i = 0; rangesToCheck.Count != 0 && i != cover.Count; i++) //each loop of the outer loop takes a cover and removes all its covered subranges from the list of ranges to check
            {
                List<IAddressRange> rangesNotCoveredByCurrentSeizure = new List<IAddressRange>();
                List<IAddressRange> rangesToMarkAsChecked = new List<IAddressRange>(); //after the loop to not modify a list that the loop goes through

                foreach (IAddressRange range in rangesToCheck)
                {
                    if(range.Intersects(cover[i]))
                    {
                        rangesNotCoveredByCurrentSeizure.AddRange(range.SubtractRange(cover[i])); //keeps ranges not in the current cover and keeps the set open for non-covered ranges
                        rangesToMarkAsChecked.Add(range);
                    }
                }
                rangesToCheck.AddRange(rangesNotCoveredByCurrentSeizure);
                rangesToCheck = rangesToCheck.Except(rangesToMarkAsChecked).ToList(); //keeps removing the intersecting ranges (because they are checked by the loop)
            }

            // Holds the uncovered fragments, not the original ranges they came from.
            notCovered = rangesToCheck;
            if(rangesToCheck.Count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void AddExclusiveSubrangeFront(List<IAddressRange> pSubranges, IAddressRange pIntersectingRange)
        {
            // The guard also keeps StartAddress - 1 from underflowing when the other range starts
            // at 0.
            if (pIntersectingRange.StartAddress > this.StartAddress)
            {
                //Create exclusive subrange in front
                IAddressRange exclusiveRange = new AddressRange(this.StartAddress, pIntersectingRange.StartAddress - 1);
                // Exclusive parts keep only this range's seizures.
                exclusiveRange.AddSeizures(this.Seizures);
                pSubranges.Add(exclusiveRange);
            }
        }

        private void AddCommonSubrange(List<IAddressRange> pSubranges, IAddressRange pIntersectingRange)
        {
            //Create and assign common subrange
            ulong ulStartAddress = System.Math.Max(pIntersectingRange.StartAddress, this.StartAddress);
            ulong ulEndAddress = System.Math.Min(pIntersectingRange.EndAddress, this.EndAddress);
            IAddressRange commonRange = new AddressRange(ulStartAddress, ulEndAddress);
            commonRange.AddSeizures(this.Seizures);
            // The common part merges both seizure lists. A seizure present in both appears twice.
            commonRange.AddSeizures(pIntersectingRange.Seizures);

            pSubranges.Add(commonRange);
        }

        private void AddExclusiveSubrangeBack(List<IAddressRange> pSubranges, IAddressRange pIntersectingRange)
        {
            // The guard also keeps EndAddress + 1 from overflowing at ulong.MaxValue.
            if (pIntersectingRange.EndAddress < this.EndAddress)
            {
                //Create exclusive subrange in back
                IAddressRange exclusiveRange = new AddressRange(pIntersectingRange.EndAddress + 1, this.EndAddress);
                exclusiveRange.AddSeizures(this.Seizures);
                pSubranges.Add(exclusiveRange);
            }
        }

        /// <summary>
        /// Returns the highest end address of the given address ranges.
        /// </summary>
        /// <param name="pAddressRanges">The address ranges over which the maximum should be calculated.</param>
        /// <returns>The max end address found in 'pAddressRanges'.</returns>
        public static ulong GetMaxEndAddress(List<IAddressRange> pAddressRanges)
        {
            // An empty list returns 0, the same as a list whose highest range ends at 0.
            ulong ulMaxEndAddress = 0;

            foreach (IAddressRange addressRange in pAddressRanges)
            {
                if (addressRange.EndAddress > ulMaxEndAddress)
                    ulMaxEndAddress = addressRange.EndAddress;
            }

            return ulMaxEndAddress;
        }
    }
}
