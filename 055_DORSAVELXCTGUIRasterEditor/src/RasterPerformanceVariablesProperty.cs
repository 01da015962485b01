/*
 * Edits the variables-per-second figure of a DISTAB's performance data as a decimal string, with
 * the same logic as the ECU variant but bound to an IDISTAB. A ulong parse gates both the store
 * and the base setter, and a failed parse changes nothing. GetEditor shows the settings warning
 * while DistabVariablesPerSecondValid is false, a flag this class only reads.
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
    class RasterPerformanceVariablesProperty : DynamicProperty
    {
        private readonly IDISTAB m_data;

        public RasterPerformanceVariablesProperty(string name, string description, string category, Type type, bool readOnly, IDISTAB data, IConfiguration config)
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
            // 'value as string' yields null for non-string values and the parse then fails, so
            // only text input can change the figure.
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

            return ImageUITypeEditor.SettingsWarning;
        }
    }
}
