/*
 * Declares one OCT part of the page switch method: a version and a settable 64-bit data address.
 */
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IPsmOct
    {
        OctVersion Version { get; set; }

        ulong           DataAddress { get; set; }
    }
}
