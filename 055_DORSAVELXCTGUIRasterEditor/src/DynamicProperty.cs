/*
 * A PropertyDescriptor whose name, category, description, type and read-only flag are fixed at
 * construction. It also carries an arbitrary tag and the configuration that subclasses use for
 * validation. The base stores no value: GetValue returns null and SetValue only raises
 * OnPropertyValueChanged. Subclasses therefore write their data first and call base.SetValue last
 * to notify listeners. Values can't be reset and are never serialized.
 */
using System;
using System.ComponentModel;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A dynamic property shows up in PropertyGrids and allows hooking up on changes to property itself and
    /// also on changes to data in PropertyGrids.
    /// </summary>
    internal class DynamicProperty : PropertyDescriptor
    {
        private readonly string m_name;

        private readonly string m_description;

        private readonly string m_category;

        private readonly Type m_type;

        private readonly bool m_readOnly;

        private readonly object m_tag;

        private readonly bool m_browsable = true;

        protected IConfiguration m_configuration;

        internal delegate void ValueChangedDelegate(DynamicProperty property, object value);

        internal event ValueChangedDelegate OnPropertyValueChanged;

        /// <summary>
        /// Category and description also go into the attribute array, so the descriptor's
        /// Attributes agree with the overridden Category and Description.
        /// </summary>
        public DynamicProperty(string name, string description, string category, Type type, bool readOnly, object tag, IConfiguration config)
            : base(name, new Attribute[] { new CategoryAttribute(category), new DescriptionAttribute(description) })
        {
            m_name = name;
            m_description = description;
            m_category = category;
            m_type = type;
            m_readOnly = readOnly;
            m_tag = tag;
            m_configuration = config;
        }

        public override string Category { get { return m_category; } }

        public override string Description { get { return m_description; } }

        public override bool IsBrowsable { get { return m_browsable; } }

        public override string DisplayName { get { return m_name; } }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Reports the descriptor's own type rather than the type of the edited object.
        /// </summary>
        public override Type ComponentType { get { return GetType(); } }

        public override object GetValue(object component)
        {
            return null;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool IsReadOnly { get { return m_readOnly; } }

        public override Type PropertyType { get { return m_type; } }

        public override void SetValue(object component, object value)
        {
            // Listeners receive the raw entered value, not a parsed one.
            OnPropertyValueChanged?.Invoke(this, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Calls the override with a null component; in this base class that does nothing.
        /// </summary>
        internal void ResetValue()
        {
            ResetValue(null);
        }

        internal object Tag { get { return m_tag; } }
    }
}
