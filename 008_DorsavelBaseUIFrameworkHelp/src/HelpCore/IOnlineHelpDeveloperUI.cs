using System;
using System.Collections.Generic;
namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    /// <summary>
    ///Interface for OnlineHelpDeveloper 
    /// </summary>
    public interface IOnlineHelpDeveloperUI : IDisposable
    {
        /// <summary>
        /// Raised when a Control should be highlighted from within the OnlineHelpDeveloper
        /// </summary>
        event EventHandler<HighLightEventArgs> HighlightRequest;
        /// <summary>
        /// The editor receives the mapping database and the list of existing control names. The
        /// application name and help directory are passed separately, so the editor does not depend
        /// on IApplicationInfo. The parameter names do not say whether the editor edits mapDB in
        /// place.
        /// </summary>
        void Show(MappingDB mapDB, IList<string> existingCtls, string appName,string helpDirPath);
    }
}
