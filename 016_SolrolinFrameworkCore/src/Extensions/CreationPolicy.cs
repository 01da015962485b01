namespace Solrolin.Framework.Core.Extensions
{
    /// <summary>
    /// Should the process go to the depth of tree or not?
    /// </summary>
    public enum CreationPolicy
    {
        /// <summary>Single level</summary>
        Flat,

        /// <summary>Multi level</summary>
        Recursive,

        /// <summary>Single level; names the callers use.</summary>
        Deferred = Flat,
        Singleton = Flat,
    }
}
