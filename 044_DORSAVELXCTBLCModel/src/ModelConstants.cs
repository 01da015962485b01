/*
 * ADDRESS_NOT_DEFINED is UInt32.MaxValue, 0xFFFFFFFF, held in a UInt64.
 */
using System;

namespace DORSAVEL.XCT.BLC.Model
{
    public class ModelConstants
    {
        public const UInt64 ADDRESS_NOT_DEFINED = UInt32.MaxValue;

        public ModelConstants()
        {
        }
    }
}
