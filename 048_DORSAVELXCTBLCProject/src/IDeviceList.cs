/*
 * Declares a collection of IDevice that also tracks modification and workspace. It has two factory
 * methods that take an identifier, lookups by identifier or hardware device, and a Clear overload
 * with a disposing flag.
 */
using System.Collections;
using System.Collections.Generic;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IDeviceList : ICollection<IDevice>, IModifiable, IWorkspaceAssignment
    {
        /// <summary>
        /// Create and New both take an identifier and return an IDevice; the interface itself does
        /// not distinguish them.
        /// </summary>
        IDevice                         Create(string identifier);
        IDevice                         New(string identifier);
        IDevice                         Find(string identifier);
        /// <summary>
        /// Overload that finds by the linked hardware object instead of by string.
        /// </summary>
        IDevice                         Find(IHardwareDevice hwDevice);

        /// <summary>
        /// Overload beside ICollection's parameterless Clear, adding the disposing flag.
        /// </summary>
        void                            Clear(bool bDisposing);
    }
}
