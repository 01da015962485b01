/*
 * Wraps another comparer and negates each of its results, so a sort that would run ascending runs
 * descending.
 */
using System.Collections.Generic;

namespace FunctionLibrary
{
    public class ComparerInverter<TElement> : IComparer<TElement>
    {
        private readonly IComparer<TElement> _comparer;

        public ComparerInverter(IComparer<TElement> comparer)
        {
            _comparer = comparer;
        }

        public int Compare(TElement x, TElement y)
        {
            return _comparer.Compare(x, y) * -1;
        }
    }
}
