namespace FunctionLibrary
{
    using System.Collections.Generic;

    public interface IAddressRange
    {
        ulong StartAddress { get; set; }
        ulong EndAddress { get; set; }
        ulong Size { get; }

        bool Intersects(IAddressRange pCheck);
        IAddressRange GetIntersection(IAddressRange otherRange);

        /// <summary>
        /// Every object that has claimed this range; the IsSeized properties depend on how many
        /// there are.
        /// </summary>
        List<object> Seizures { get; }

        // Adding a single seizure
        void AddSeizure(object pSeizure);

        // Adding multiple seizures
        void AddSeizures(List<object> pSeizures);

        // Property to check if the range is seized
        bool IsSeized { get; }

        // Property to check if the range is seized once
        bool IsSeizedOnce { get; }

        // Property to check if the range is seized multiple times
        bool IsSeizedMultiple { get; }

        /// <summary>
        /// Returns the pieces of this range as divided by the intersecting range.
        /// </summary>
        List<IAddressRange> SplitToSubranges(IAddressRange pIntersectingRange);

        /// <summary>
        /// Returns what is left of this range once the intersecting range is taken out.
        /// </summary>
        List<IAddressRange> SubtractRange(IAddressRange pIntersectingRange);
    }
}
