using System;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Pupose of this attribute is to map an AUTOSAR meta ID to a .NET class
    /// i.e. an A2lMetaObjectIndicator OID to a .NET class, e.g. A2lMetaObjectIndicator.m_oIdObject to the class ECUInfo
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OHIMetaObjectIdAttribute : Attribute
    {
        /// <summary>
        /// Meta object ID string
        /// </summary>
        public readonly string Id;

        /// <summary>
        /// Constructor setting the meta object id string
        /// </summary>
        /// <param name="metaObjectId">Meta object ID</param>
        public OHIMetaObjectIdAttribute(string metaObjectId)
        {
            // The id is stored exactly as given; the constructor does not check it for null or
            // emptiness.
            this.Id = metaObjectId;
        }
    }
}
