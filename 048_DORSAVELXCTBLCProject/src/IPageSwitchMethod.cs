/*
 * Declares the page switch method: a version, the page switching and autostart settings, read-only
 * mailbox, two OCT parts, OMD and EBC sub-objects, validity with an error message and the id of
 * the invalid feature, data exchange with ETK_XETK_DATA, a plausibility check with an event, and
 * defaults taken from the Model-side page switch method.
 */
using DORSAVEL.XCT.BLC.Model;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IPageSwitchMethod : IModifiable
    {
        event VoidEventHandler           PlausibilityChecked;

        PsmVersion                  Version { get; set; }
        EPageSwitching              PageSwitching { get; set; }
        /// <summary>
        /// Sub-objects have no setters, so callers edit their properties in place.
        /// </summary>
        IPsmMailbox                 Mailbox { get; }
        EAutostartBehavior          AutostartBehavior { get; set; }
        IPsmOct                     OctWp { get; }
        IPsmOct                     OctRp { get; }
        IPsmOmd                     Omd { get; }
        IPsmEbc                     Ebc { get; }

        bool                        Valid { get; }
        string                      ErrorMessage { get; }
        /// <summary>
        /// Gives the id of the feature that failed, beside the error text.
        /// </summary>
        string                      InvalidFeatureId { get; }

        void                        ExtractData(ETK_XETK_DATA ohiData);
        void                        Populate(ETK_XETK_DATA ohiData);
        /// <summary>
        /// Named PlausibilityCheck here, while the other interfaces in this namespace use
        /// CheckPlausibility.
        /// </summary>
        void                        PlausibilityCheck();
        /// <summary>
        /// The parameter is written fully qualified because IPageSwitchMethod exists in both the
        /// Project and Model namespaces.
        /// </summary>
        void                        SetDefaultValues(DORSAVEL.XCT.BLC.Model.IPageSwitchMethod modelPsm);
    }
}
