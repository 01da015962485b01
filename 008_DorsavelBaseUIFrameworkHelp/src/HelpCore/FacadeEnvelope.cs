/*
 * Hands COM clients the shared HelpCoreFacade.Instance through a class creatable by its ProgId,
 * rather than building a new facade.
 */
namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    using System.Runtime.InteropServices;
    
    [ProgId("Dorsavel.Base.UI.Framework.Help.HelpCore.FacadeEnvelope")]
    [ComVisible(true)]
    public class FacadeEnvelope : IFacadeEnvelope
    {
        #region IFacadeEnvelope Members

        public IHelpCoreFacade SingletonInstance
        {
            get { return HelpCoreFacade.Instance; }
        }

        #endregion
    }
}
