/*
 * A display-only view of the remaining DISTAB address count from the raster configuration, shown
 * in decimal. SetValue ignores input and GetEditor returns null, so the value changes only when
 * the configuration's count changes.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.ASC.Logging;
using System.Drawing.Design;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    class Distab17RemainingAddressCountProperty : DynamicProperty
    {
        private readonly IConfigRasters m_data;

        public Distab17RemainingAddressCountProperty(string name, string description, string category, Type type, bool readOnly, IConfigRasters data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config)
        {
            m_data = data;
        }

        public override object GetValue(object component)
        {
            return m_data.RemainingDistabAddressCount.ToString();
        }

        /// <summary>
        /// Empty: edits are discarded and the base setter is not called.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }

        public override object GetEditor(Type editorBaseType)
        {
            return null;
        }
    }
}
