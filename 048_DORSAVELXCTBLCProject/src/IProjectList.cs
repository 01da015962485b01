namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A project collection bound to one workspace; identifiers are expected to be unique.
    /// </summary>
    public interface IProjectList : ICollection<IProject>, IEnumerable<IProject>, IEnumerable, IModifiable, IWorkspaceAssignment
    {
        /// <summary>
        /// Create and New both take the identifier that Find later uses for lookup.
        /// </summary>
        IProject Create(string identifier);

        /// <summary>
        /// Create a new project.
        /// </summary>
        /// <param name="identifier">Unique identifier of the project.</param>
        /// <returns>The newly created project</returns>
        IProject New(
                    string identifier);

        IProject Find(string identifier);

        /// <summary>
        /// The flag marks a clear that happens while the workspace is closing.
        /// </summary>
        void Clear(bool bClosing);
    }
}
