/*
 * Describes one memory region read from XML. Load fills the name, address, size, access and a list
 * of type flags, and derives a default type from them. TypeMask is kept apart from that list. It
 * only reflects the list after UpdateTypeMask runs, and Load does not call it, so callers that
 * need the combined mask call UpdateTypeMask after loading or after replacing Type.
 */
using FunctionLibrary;
using System;
using System.Collections.Generic;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class MemoryDescriptor : IMemoryDescriptor
    {
        #region Private Fields

        private String _name;
        MemoryDescriptorType _defaultType;
        MemoryDescriptorType _typeMask;
        ulong _address;
        uint _size;
        MemoryDescriptorAccess _access;
        private List<MemoryDescriptorType> _types = new List<MemoryDescriptorType>();
        bool _isDefaultMemory = false;
        string _description;
        /// <summary>
        /// Stays at ulong.MaxValue when the XML has no ClusterNumber element, so that value marks a
        /// descriptor without a cluster number.
        /// </summary>
        ulong _clusterNo = ulong.MaxValue;
        #endregion

        #region Public Properties

        public MemoryDescriptorType DefaultType
        {
            get { return _defaultType; }
            set { _defaultType = value; }
        }

        public ulong Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public UInt32 Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public MemoryDescriptorAccess Access
        {
            get { return _access; }
            set { _access = value; }
        }

        /// <summary>
        /// The setter stores the caller's list as it is, and TypeMask is not recomputed until
        /// UpdateTypeMask is called.
        /// </summary>
        public List<MemoryDescriptorType> Type
        {
            get { return _types; }
            set { _types = value; }
        }

        public MemoryDescriptorType TypeMask
        {
            get { return _typeMask; }
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool IsDefaultMemoryLayout
        {
            get { return _isDefaultMemory; }
            set { _isDefaultMemory = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public UInt64 ClusterNumber 
        {
             get { return _clusterNo; }
             set { _clusterNo = value; }
        }
        #endregion

        #region Public-Methods

		/// <summary>
		/// Name, DefaultType, DefaultMemoryLayout, ClusterNumber and Description are optional.
		/// Address, Size and Access must be present, because their InnerText is read from
		/// SelectSingleNode without a null check. Enum and Boolean texts must match a member name,
		/// otherwise Enum.Parse or Boolean.Parse throws.
		/// </summary>
		public void Load(System.Xml.XmlNode root)
		{

            XmlNode nameNode = root.SelectSingleNode("Name");
            if (nameNode != null)
                _name = nameNode.InnerText;

            /// types
            XmlNodeList typeNodes = root.SelectNodes("Type");
            // Types are appended to the existing list, so a second Load on the same object adds to
            // the types from the first.
            foreach (XmlNode typeNode in typeNodes)
            {
                _types.Add((MemoryDescriptorType)Enum.Parse(typeof(MemoryDescriptorType), typeNode.InnerText));
            }
            /// address
            Converters.TryGetULongValue(root.SelectSingleNode("Address").InnerText, out _address);
            
            /// size
			Converters.TryGetUIntValue(root.SelectSingleNode("Size").InnerText, out _size);
            
            /// access
            _access = (MemoryDescriptorAccess)Enum.Parse(typeof(MemoryDescriptorAccess), root.SelectSingleNode("Access").InnerText);
			
            /// defaultType
			XmlNode defaultTypeNode = root.SelectSingleNode("DefaultType");
			// An explicit DefaultType wins. Otherwise the first listed Type is used, and with no
			// types at all the field keeps its prior value.
			if (defaultTypeNode != null)
				_defaultType = (MemoryDescriptorType)Enum.Parse(typeof(MemoryDescriptorType), defaultTypeNode.InnerText);
			else if (_types.Count > 0)
				_defaultType = _types[0];
                
			XmlNode defaultMemory = root.SelectSingleNode("DefaultMemoryLayout");
			if (defaultMemory != null)
				_isDefaultMemory = Boolean.Parse(defaultMemory.InnerText);
            
            XmlNode clusterNo = root.SelectSingleNode("ClusterNumber");
			if (clusterNo != null)
                _clusterNo = ulong.Parse(clusterNo.InnerText);

            /// description
            XmlNode descriptionNode = root.SelectSingleNode("Description");
            if (descriptionNode != null)
				_description = descriptionNode.InnerText;
           

        }

        /// <summary>
        /// Clears the mask and then ORs in every listed type. For example, types with values 1 and
        /// 4 give a mask of 5, and an empty list leaves 0.
        /// </summary>
        public void UpdateTypeMask()
        {
			_typeMask = 0;
            
            foreach (MemoryDescriptorType type in _types)
			_typeMask |= type;
        }

        #endregion
    }
}
