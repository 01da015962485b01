/*
 * Design-time helper for a HelpGrabber. Initialize keeps the component and the designer host, and
 * the property filtering pass then writes the host's root component, the form or control being
 * designed, into AssociatedControl.
 */
namespace Dorsavel.Base.UI.Framework.Help.HelpGrabber
{
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    
    internal class HelpGrabberDesigner : ComponentDesigner
    {
        private HelpGrabber myHelpGrabber;
        private IDesignerHost host;

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            myHelpGrabber = component as HelpGrabber;
            host = GetService(typeof(IDesignerHost)) as IDesignerHost;
        }

        protected override void PostFilterProperties(IDictionary properties)
        {
            base.PostFilterProperties(properties);
            PropertyDescriptor prop = properties["AssociatedControl"] as PropertyDescriptor;
            if (prop != null)
            {
                // The value is written while properties are filtered, so AssociatedControl follows
                // the root of the design surface.
                prop.SetValue(myHelpGrabber, host.RootComponent);
            }
        }
    }
}
