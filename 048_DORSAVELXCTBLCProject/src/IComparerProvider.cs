/*
 * Supplies a comparer for a given column index and sort direction; contravariant in the element
 * type.
 */
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IComparerProvider<in TElement>
   {
      IComparer<TElement> ProvideComparer(int index, bool ascending);
   }
}
