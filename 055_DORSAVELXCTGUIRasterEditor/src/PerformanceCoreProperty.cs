/*
 * Edits the performance core number of a raster ECU property as a decimal string. A set accepts
 * only a string that parses as a non-negative int. Anything else, including a non-string value, is
 * ignored and the base setter is skipped.
 */
using System;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using System.Drawing.Design;


namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class PerformanceCoreProperty : DynamicProperty
    {
        private readonly IRasterEcuProperty m_data;

        public PerformanceCoreProperty(string name, string description, string category, Type type, bool readOnly, IRasterEcuProperty data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return m_data.Performance.CoreNumber.ToString();
        }

        public override void SetValue(object component, object value)
        {
            int parse;
            // For example, "3" is stored, while "-1", "abc" or a boxed int (which 'as string'
            // turns into null) all return early.
            if( !int.TryParse( value as string, out parse ) || parse < 0 )
            {
                return;
            }

            m_data.Performance.CoreNumber = parse;

            base.SetValue( component, value );
        }
    }
}
