/*
 * Edits the variables-per-second figure of a raster ECU's performance data as a decimal string.
 * Any value that parses as ulong is stored; negatives, hex text and non-string values are rejected
 * silently. GetEditor does not check the value itself but reads DistabVariablesPerSecondValid from
 * the performance data, showing the shared settings-warning editor when it is false.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing.Design;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class PerformanceVariablesProperty : DynamicProperty
    {
        private readonly IRasterEcuProperty m_data;

        public PerformanceVariablesProperty(string name, string description, string category, Type type, bool readOnly, IRasterEcuProperty data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return m_data.Performance.VariablesPerSecond.ToString();
        }

        public override void SetValue(object component, object value)
        {
            ulong parse;
            // A plain decimal parse: "0x10" fails and returns early, while "16" is stored.
            if( !ulong.TryParse( value as string, out parse ) )
            {
                return;
            }

            m_data.Performance.VariablesPerSecond = parse;

            base.SetValue( component, value );
        }

        public override object GetEditor(Type editorBaseType)
        {
            if ( m_data.Performance.DistabVariablesPerSecondValid )
            {
                return null;
            }

            // A shared static warning editor, not a new icon editor per call as the address
            // properties use.
            return ImageUITypeEditor.SettingsWarning;
        }
    }
}
