/*
 * Implements ICommand with an empty Run, so running it has no effect.
 */
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class NullCmd : ICommand
    {
        #region ICommand Member
        public void Run()
        {
        }
        #endregion
    }
}
