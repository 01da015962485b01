/*
 * Edits a DISTAB's output length as hex using the general display output-table check rather than
 * the Distab17 one. A set parses a uint, validates it with the current output address, and sets or
 * clears IsOutputTableLocationValid, logging the size in hex on failure. It then stores the length
 * regardless. Unlike Distab17OutputSizeProperty, it triggers no configuration-wide checks and no
 * modified mark.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class OutputSizeProperty : DynamicProperty
    {
        private readonly IDISTAB m_data;

        public OutputSizeProperty(string name, string description, string category, Type type, bool readOnly, IDISTAB data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return ServiceProxy.GetHexString(m_data.OutputLength);
        }

        public override void SetValue(object component, object value)
        {
            uint outputSize;

            // Non-hex input leaves the length and the flag as they were and skips the base setter.
            if ( !ServiceProxy.ValidHexValue( value, out outputSize ) )
            {
                return;
            }

            // Validated together with the stored OutputAddress, so a length that is valid at one
            // address may fail at another.
            if ( m_configuration.ConfigData.ValidateDisplayOutputTableDefinition( m_data.OutputAddress, outputSize ) )
            {
                m_data.IsOutputTableLocationValid = true;
            }
            else
            {
                ServiceProxy.Logging.AddResourceEntry( "Text.RasterEditor.DISTAB.InvalidOutputLength", LoggingLevel.Error, outputSize.ToString( "X" ) );
                m_data.IsOutputTableLocationValid = false;
            }

            // Stored after the check whatever its result; GetEditor reads the flag to decide
            // whether to show the invalid-flag icon.
            m_data.OutputLength = outputSize;

            base.SetValue(component, value);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if ( m_data.IsOutputTableLocationValid )
            {
                return null;
            }

            return new ImageUITypeEditor( ServiceProxy.ResourceService.LoadIcon( "Icon.RasterEditor.Trigger.InvalidFlag" ) );
        }
    }
}
