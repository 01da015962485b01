using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    /// <summary>
    /// Gets the description linked to the Enumeration Value.
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// Using reflection , it´s possible to read out the Description attribute from the Enumeration
        /// </summary>
        /// <param name="value">Enumeration Value</param>
        /// <returns>
        /// The Description of the Enum value.
        /// </returns>
        public static string GetDescription(this Enum value)
        {
            // value must not be null; calling GetType on null throws.
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            // GetName is null when value matches no named member, for example a number cast to the
            // enum or combined flags.
            if (name == null)
            {
                return null;
            }

            FieldInfo field = type.GetField(name);
            if (field == default(FieldInfo))
            {
                return null;
            }

            DescriptionAttribute attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            // Members without a Description attribute yield null, not their name.
            if (attr == null)
            {
                return null;
            }

            return attr.Description;
        }
    }
}
