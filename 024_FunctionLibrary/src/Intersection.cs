/*
 * Keeps a running intersection of several sequences; each AddList stacks another lazy Intersect,
 * so nothing is computed until the result is enumerated, and results hold distinct elements in the
 * initial list's order.
 */
using System.Collections.Generic;
using System.Linq;

namespace FunctionLibrary
{
    public class Intersection<TElement>
    {
        private IEnumerable<TElement> _intersection;

        public Intersection(IEnumerable<TElement> initialList)
        {
            _intersection = initialList;
        }

        public void AddList(IEnumerable<TElement> additionalList)
        {
            _intersection = _intersection.Intersect(additionalList);
        }

        public bool HasNonEmptyIntersectionWith(IEnumerable<TElement> otherList)
        {
            return _intersection.Intersect(otherList).Any();
        }

        public IEnumerable<TElement> Elements
        {
            get
            {
                return _intersection;
            }
        }
    }
}
