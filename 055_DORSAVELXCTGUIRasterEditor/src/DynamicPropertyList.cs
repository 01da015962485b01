using System.Collections;
using System.ComponentModel;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A dynamic property that allows a dropdown list when editing in a PropertyGrid.
    /// </summary>
    internal class DynamicPropertyList : DynamicProperty
    {
        private readonly ICollection m_values;

        /// <summary>
        /// Always typed as string and built without a configuration, so m_configuration stays null.
        /// </summary>
        public DynamicPropertyList(string pName, string pDesc, string pCat, object tag, bool @readonly, ICollection values)
            : base(pName, pDesc, pCat, typeof(string), @readonly, tag, null)
        {
            m_values = values;
        }

        /// <summary>
        /// A new converter is built on every call, so the list shown reflects the collection's
        /// contents at that moment.
        /// </summary>
        public override TypeConverter Converter => new ListStringConverter(m_values);
    }
}
