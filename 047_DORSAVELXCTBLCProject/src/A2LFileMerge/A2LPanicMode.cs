/*
 * Holds a pending section name. While it is set, IsPanicMode returns true for every line,
 * including the first one whose trimmed text starts with "/end <name>", after which the name is
 * cleared.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project.A2LFileMerge
{
    public class A2LPanicMode
    {
        private string _closingSectionName;

        public void Set(string closingSectionName)
        {
            _closingSectionName = closingSectionName;
        }

        public bool IsPanicMode(string line)
        {
            if (_closingSectionName == null)
                return false;

            if (line.Trim().StartsWith("/end " + _closingSectionName))
            {
                _closingSectionName = null;
            }

            return true;
        }
    }
}
