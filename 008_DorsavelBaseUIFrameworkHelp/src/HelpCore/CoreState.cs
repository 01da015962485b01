namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    /// <summary>Indicates whether the HelpCoreFacade has been initialized via HelpCoreFacade.Init().</summary>
    public enum CoreState
    {
        /// <summary><Method>HelpCoreFacade.Init</Method> has not been called yet on the specific IHelpCoreFacade instance.</summary>
        INIT_NOT_CALLED = 0,
        /// <summary><Method>HelpCoreFacade.Init</Method> has been called successfully on the specific IHelpCoreFacade instance.</summary>
        INIT_CALLED,
        /// <summary>Same as INIT_NOT_CALLED; the name the facade checks against.</summary>
        NOT_INITIALIZED = INIT_NOT_CALLED,
    }
}
