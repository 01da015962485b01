/*
 * Edits a trace trigger's address as hex. A successful parse first marks the address valid, then
 * checks it as a trace window location of size zero through the raster's configuration data. On
 * failure it clears the flag and logs a fatal entry inside a console category. The address is
 * stored either way, the project rasters' plausibility check reruns, and GetEditor shows the
 * invalid icon from TriggerAddressValid.
 */
using System;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class TriggerTraceAddressProperty : DynamicProperty
    {
        private readonly ITraceTrigger m_traceTrigger;
        private readonly IConfigRaster m_configRaster;

        public TriggerTraceAddressProperty(string name, string description, string category, Type type, bool readOnly,
            ITraceTrigger traceTrigger, IConfigRaster configRaster)
            : base(name, description, category, type, readOnly, traceTrigger, null)
        {
            m_traceTrigger = traceTrigger;
            m_configRaster = configRaster;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_traceTrigger.TriggerAddress);
        }

        public override void SetValue(object component, object value)
        {
            ulong triggerAddress;
            if ( ServiceProxy.ValidHexValue( value, out triggerAddress ) )
            {
                // Reset to valid before the check, so an earlier failure does not stick once a
                // good address is entered.
                m_traceTrigger.TriggerAddressValid = true;

                if ( !m_configRaster.ConfigRasters.ConfigData.CheckTraceWindowLocation(triggerAddress, 0) )
                {
                    // The using block scopes the CategoryManager to the flag update and the log
                    // entry; it is disposed when the block ends.
                    using ( new CategoryManager( Categories.Console ) )
                    {
                        m_traceTrigger.TriggerAddressValid = false;
                        // The address in the message uses ToString(), so it appears in decimal,
                        // e.g. 0x100 is logged as 256, unlike the hex log entries elsewhere.
                        var errorString = string.Format( ServiceProxy.ResourceService.LoadString( "Text.RasterEditor.TraceTrigger.InvalidTriggerAddress" ), triggerAddress.ToString() );
                        ServiceProxy.Logging.AddEntry( errorString, LoggingLevel.Fatal );
                    }
                }
                // Stored even when the location check failed, so the following plausibility check
                // sees the new address.
                m_traceTrigger.TriggerAddress = triggerAddress;
                m_configRaster.ProjectRaster.ProjectRasters.PlausibilityCheck();
            }
            // Reached for unparsable input too, which otherwise changes nothing.
            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (m_traceTrigger.TriggerAddressValid)
            {
                return null;
            }
            return new ImageUITypeEditor(ServiceProxy.ResourceService.LoadIcon("Icon.RasterEditor.Trigger.InvalidFlag"));
        }
    }
}
