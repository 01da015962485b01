namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    /// <summary>
    /// This interface provides a reference to an OnlineHelpDeveloper instance.
    /// </summary>
    public interface IEditorLocator
    {
        /// <summary>
        /// Exposes the editor instance. Because IOnlineHelpDeveloperUI is IDisposable, callers must
        /// decide who disposes the returned object.
        /// </summary>
        IOnlineHelpDeveloperUI Editor { get; }
    }
}
