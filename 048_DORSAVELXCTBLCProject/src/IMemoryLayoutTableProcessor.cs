/*
 * Declares the source of the memory config identifier: a read-only identifier, an event carrying
 * the new string when it changes, and a BeginModification/EndModification pair.
 */
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IMemoryLayoutTableProcessor
    {
        /// <summary>
        /// The delegate type is written fully qualified even though FunctionLibrary is already
        /// imported.
        /// </summary>
        event     FunctionLibrary.StringDelegate   MemoryConfigIdentifierChanged;
        string                                      MemoryConfigIdentifier { get; }
        void                                        BeginModification();
        void                                        EndModification();
    }
}
