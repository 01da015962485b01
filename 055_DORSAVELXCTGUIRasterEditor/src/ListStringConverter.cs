/*
 * Turns any collection into the dropdown choices of a string property in a property grid. Because
 * the values are exclusive, the user can only pick from the list and can't type free text.
 */
using System.Collections;
using System.ComponentModel;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A string converter that converts a random enumerable into dropdown list.
    /// </summary>
    internal class ListStringConverter : StringConverter
    {
        private readonly ICollection m_values;

        public ListStringConverter(ICollection values)
        {
            m_values = values;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A new collection is made on each call from the values given to the constructor.
            return new StandardValuesCollection(m_values);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
