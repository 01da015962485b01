/*
 * Lets an object expose properties built at run time. A property grid asks the descriptor for its
 * properties and gets PropertyCollection, which callers fill with PropertyDescriptor instances.
 * Attributes, converter, events and editor are delegated to TypeDescriptor for the runtime type.
 * GetPropertyOwner returns this descriptor, so property descriptors receive it as their component.
 */
using System;
using System.ComponentModel;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// A type descriptor that allows creating properties at run-time by adding them to the PropertyCollection.
    /// </summary>
    internal class CustomTypeDescriptor : ICustomTypeDescriptor
    {
        public CustomTypeDescriptor()
        {
            // Starts empty rather than null, so GetDefaultProperty and GetProperties work before
            // anything is added.
            PropertyCollection = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(GetType(), true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(GetType());
        }

        public string GetComponentName()
        {
            return ComponentName;
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(GetType());
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(GetType());
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // The first added property is the default; null is returned when the collection is
            // empty.
            return PropertyCollection.Count > 0 ? PropertyCollection[0] : null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(GetType(), editorBaseType);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(GetType(), attributes);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(GetType());
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored; every added property is returned.
            return PropertyCollection;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // This overload reflects the declared properties of the type and does not see
            // PropertyCollection.
            return TypeDescriptor.GetProperties(GetType());
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// Empty unless a subclass overrides it.
        /// </summary>
        protected virtual string ComponentName => "";

        internal PropertyDescriptorCollection PropertyCollection { get; set; }
    }
}
