/*
 * Shows and edits the ECU performance figure in bytes per second as text. A warning icon appears
 * beside it while the model reports the figure as not valid.
 */
using System;
using System.Drawing;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    internal class PerformanceBytesProperty : DynamicProperty
    {
        //Read Write Property
        readonly IRasterEcuProperty m_data;

        public PerformanceBytesProperty(string name, string description, string category, Type type, bool readOnly, IRasterEcuProperty data, IConfiguration config)
            : base(name, description, category, type, readOnly, data, config) {
            m_data = data;
        }

        public override object GetValue(object component) {
            // The value is returned as a string, which is also the only form that SetValue accepts
            // back.
            return m_data.Performance.BytesPerSecond.ToString();
        }

        public override void SetValue(object component, object value) {
            ulong bytesPerSecond;
            // If the value is not a string, `as` yields null and TryParse fails. Negative or
            // non-numeric text fails the same way, and in each case the old value stays and the
            // base setter is skipped.
            if (!UInt64.TryParse((value as string), out bytesPerSecond)) {
                return;
            }
            m_data.Performance.BytesPerSecond = bytesPerSecond;
            base.SetValue(component, value);
        }
        public override object GetEditor(Type editorBaseType) {
            // A valid figure gets no custom editor. An invalid one gets the shared
            // settings-warning editor so the problem is visible in the grid.
            if (m_data.Performance.DistabBytesPerSecondValid) {
                return null;
            }
            return ImageUITypeEditor.SettingsWarning;
        }
    }
}
