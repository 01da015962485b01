using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// The close-project menu command as the configuration view runs it for its own project.
    /// </summary>
    public interface ICloseProjectCmd : IMenuCommand
    {
        /// <summary>
        /// True when the user cancelled the close.
        /// </summary>
        bool UserCanceled { get; }

        IProject Project { set; }
    }
}
