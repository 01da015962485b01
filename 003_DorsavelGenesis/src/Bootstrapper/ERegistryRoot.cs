namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;

    /// <summary>
    /// Identifies various registry root keys
    /// </summary>
    [Serializable]
    public enum ERegistryRoot
    {
        /// <summary>
        /// Identifies HKCU registry
        /// </summary>
        HKCU,

        /// <summary>
        /// Identifies HKLM registry
        /// </summary>
        HKLM
    }
}
