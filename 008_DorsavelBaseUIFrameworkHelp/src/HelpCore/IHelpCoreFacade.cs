using System.Runtime.InteropServices;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    /// <summary>
    /// Dual interface, so its members can be called through both the vtable and IDispatch. Because
    /// of this, reordering or inserting members changes the vtable layout that compiled COM clients
    /// rely on. The overloaded AddEntry methods are also exposed to COM as separate, renamed
    /// entries, so overloads should only be appended.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IHelpCoreFacade
    {
        /// <summary>
        /// Adds a new entry to the MappingDB. Also used to configure highligting of a control.
        /// </summary>
        /// <param name="grabbersType">The entry's grabber's type.</param>
        /// <param name="ctl">Identifies help relevant control.</param>
        /// <param name="helpRequestCatchable">If true the help request can be catched.</param>
        /// <param name="associatedHighlighter">Forces the corresponding HelpGrabber e.g. to fade out the control.</param>
        void AddEntry(
            string grabbersType,
            ControlIdentifier ctl,
            bool helpRequestCatchable,
            IControlHighlighter associatedHighlighter);

        /// <summary>
        /// Adds a new entry to the MappingDB. Also used to configure highligting of a control.
        /// </summary>
        /// <param name="grabbersType">The entry's grabber's type.</param>
        /// <param name="ctl">Identifies help relevant control.</param>
        /// <param name="helpRequestCatchable">If true the help request can be catched.</param>
        void AddEntry(
            string grabbersType,
            ControlIdentifier ctl,
            bool helpRequestCatchable);

        /// <summary>
        /// Adds a new entry to the MappingDB.
        /// </summary>
        /// <param name="grabbersType">The entry's grabber's type.</param>
        /// <param name="ctl">Identifies help relevant control.</param>
        /// <param name="parent">Identifies parent of help relevant control.</param>
        /// <param name="helpRequestCatchable">If true the help request can be catched.</param>
        void AddEntry(
            string grabbersType,
            ControlIdentifier ctl,
            ControlIdentifier parent,
            bool helpRequestCatchable);

        /// <summary>
        /// Adds a new entry to the MappingDB. Also used to configure highligting of a control.
        /// </summary>
        /// <param name="grabbersType">The entry's grabber's type.</param>
        /// <param name="ctl">Identifies help relevant control.</param>
        /// <param name="parent">Identifies parent of help relevant control.</param>
        /// <param name="helpRequestCatchable">If true the help request can be catched.</param>
        /// <param name="associatedHighlighter">Forces the corresponding HelpGrabber e.g. to fade out the control.</param>
        void AddEntry(
            string grabbersType,
            ControlIdentifier ctl,
            ControlIdentifier parent,
            bool helpRequestCatchable,
            IControlHighlighter associatedHighlighter);

        /// <summary>
        /// Returns true if the singleton has been initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Initializes the Singleton with the application info and a IHelpFileLocalizer
        /// </summary>
        /// <param name="appInfo">Information about the host application</param>
        /// <param name="fileLocalizer">HelpFileLocalizer instance</param>
        void Init(IApplicationInfo appInfo, IHelpFileLocalizer fileLocalizer);

        /// <summary>
        /// Enables control highlighting for the specified control and its parents.
        /// </summary>
        /// <param name="ctl">The Control to highlight.</param>
        /// <param name="parents">The parents of the Control.</param>
        void ShowControl(
            ControlIdentifier ctl,
            ControlIdentifier[] parents);

        /// <summary>
        /// Displays the Online Help Developer's UI.
        /// </summary>
        void ShowEditor();

        /// <summary>
        /// Displays the online help for the specified Control.
        /// </summary>
        /// <param name="ctl">The Control.</param>
        /// <param name="parents">The parents of the Control.</param>
        void ShowHelp(
            ControlIdentifier ctl,
            ControlIdentifier[] parents);
    }
}
