using System.Collections.Generic;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// A base implementation for collection comparer providers. 
    /// Fill the dictionary _comparers in the derived class with
    /// the values you need.
    /// </summary>
    /// <typeparam name="TElement">Object type for class</typeparam>
    public class ComparerProviderBase<TElement> : IComparerProvider<TElement>
    {
        #region IComparerProvider<TElement> Members

        public IComparer<TElement> ProvideComparer(int index, bool ascending)
        {
            IComparer<TElement> theComparer = null;
            // An unknown index returns null rather than throwing.
            if (_comparers.ContainsKey(index))
            {
                theComparer = _comparers[index];
                if (!ascending)
                {
                    // Descending order wraps the stored comparer, so each index needs only one
                    // ascending comparer.
                    theComparer = new ComparerInverter<TElement>(theComparer);
                }
            }
            return theComparer;
        }

        #endregion

        #region private fields

        /// <summary>
        /// Dictionary containing index-to-comparer associations.
        /// (index is passed as argument to ProvideComparer(...) method,
        /// comparers are used as returned values.)
        /// </summary>
        protected Dictionary<int, IComparer<TElement>> _comparers = new Dictionary<int, IComparer<TElement>>();
        #endregion
    }
}
