namespace Dorsavel.Base.UI.Framework.Help.HelpGrabber
{
    /// <summary>
    /// HasContexts, IsContextActive and GetActiveContext are separate queries. A caller that needs
    /// a consistent view should check HasContexts or IsContextActive before reading
    /// GetActiveContext or GetContexts.
    /// </summary>
    public interface IContextProvider
    {
        /// <summary>
        /// Returns true if the Provider has contexts.
        /// </summary>
        bool HasContexts();

        /// <summary>
        /// Retuns all contexts.
        /// </summary>
        string[] GetContexts();

        /// <summary>
        /// Retruns the current active context e.g. "Safety","GUI","Editor"
        /// </summary>
        string GetActiveContext();

        /// <summary>
        /// Return true if the provider is currently in context.
        /// </summary>
        bool IsContextActive();
    }

    /// <summary>
    /// Interface for a class providing the current help mode.
    /// </summary>
    public interface IModeReader
    {
        /// <summary>
        /// Read-only, so implementers control how the mode changes. Callers should read it at the
        /// moment of use rather than caching it.
        /// </summary>
        HelpModes HelpMode { get; }
    }
}
