/*
 * Edits the bytes-per-second figure of a DISTAB's performance data as a decimal string. Input that
 * parses as ulong is stored and passed on to the base setter; other input is dropped. Whether the
 * warning appears is decided by the performance data's DistabBytesPerSecondValid flag, which this
 * class reads but never sets.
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
    class RasterPerformanceBytesProperty : DynamicProperty
    {
        private readonly IDISTAB m_data;

        public RasterPerformanceBytesProperty(string name, string description, string category, Type type, bool readOnly, IDISTAB data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return m_data.Performance.BytesPerSecond.ToString();
        }

        public override void SetValue(object component, object value)
        {
            ulong parse;
            // Rejects signs, hex prefixes and non-string values: "1000" is accepted, while "-1"
            // and "1e3" are not.
            if( !ulong.TryParse( value as string, out parse ) )
            {
                return;
            }

            m_data.Performance.BytesPerSecond = parse;

            base.SetValue( component, value );
        }

        public override object GetEditor(Type editorBaseType)
        {
            if ( m_data.Performance.DistabBytesPerSecondValid )
            {
                return null;
            }

            // Returns the shared settings-warning editor instead of the invalid-flag icon used by
            // the address properties.
            return ImageUITypeEditor.SettingsWarning;
        }
    }
}
