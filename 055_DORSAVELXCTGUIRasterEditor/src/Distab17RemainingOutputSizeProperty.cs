/*
 * A display-only view of the remaining DISTAB output length as a signed hex string. Setting does
 * nothing and no editor is offered.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class Distab17RemainingOutputSizeProperty : DynamicProperty
    {
        private readonly IConfigRasters m_data;

        public Distab17RemainingOutputSizeProperty(string name, string description, string category, Type type, bool readOnly, IConfigRasters data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            // The value is signed; a negative one is shown as a minus sign before the hex
            // magnitude, e.g. -256 becomes "-0x100".
            long remainingOutputSize = m_data.RemainingDistabOutputLength;
            if ( remainingOutputSize >= 0L )
            {
                return ServiceProxy.GetHexString( remainingOutputSize );
            }
            else
            {
                // ToString("X") on a negative long prints its two's-complement form
                // (FFFFFFFFFFFFFF00 for -256), so the negated magnitude is formatted instead.
                return "-0x" + (remainingOutputSize * -1L).ToString("X");
            }
        }

        public override void SetValue(object component, object value)
        {
        }

        public override object GetEditor(Type editorBaseType)
        {
            return null;
        }
    }
}
