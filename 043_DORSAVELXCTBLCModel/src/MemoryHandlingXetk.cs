/*
 * Reads one XETK entry. Load passes a Type child to XetkIdentification and a MemoryDescriptors
 * child to LoadMemoryDescriptors, which turns each MemoryDescriptor element into a
 * MemoryDescriptor. Other children are skipped, and a repeated child replaces the earlier result.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;

using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Model
{
	public class MemoryHandlingXetk: IMemoryHandlingXetk
	{
		#region Public Properties
        /// <summary>
		/// Hardware type of xetk
		/// </summary>
        public IXetkIdentification Type
        {
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

        IXetkIdentification type;
        /// <summary>
        /// Memory descriptors of XETK.
        /// </summary>
        public IMemoryDescriptor[] MemoryDescriptors
        {
            get
            {
                return memoryDescriptors;
            }
            set
            {
                memoryDescriptors = value;
            }
        }

		IMemoryDescriptor[] memoryDescriptors;

		/// <summary>
		/// The tag name "Type" is passed to XetkIdentification.Load together with the element.
		/// Without a MemoryDescriptors child, MemoryDescriptors stays null rather than empty.
		/// </summary>
		public void Load(XmlElement element)
		{
			foreach (XmlNode childNode in element.ChildNodes)
			{
				String tag = childNode.Name;

				switch (tag)
				{
					case "Type":
						type = new XetkIdentification();
						type.Load(tag, (XmlElement)childNode);
						break;
					case "MemoryDescriptors":
						LoadMemoryDescriptors((XmlElement)childNode);
						break;
				}
			}
		}

		/// <summary>
		/// Keeps document order. UpdateTypeMask is not called here, so each descriptor's TypeMask
		/// stays 0 until a caller runs it.
		/// </summary>
		private void LoadMemoryDescriptors(XmlElement element)
		{
			var memoryDescriptors = new List<IMemoryDescriptor>();
			
			/// Load memorydescriptors
			foreach (XmlNode childNode in element.ChildNodes)
			{
				if (childNode.Name == "MemoryDescriptor")
				{
                    var memoryDescriptor = new MemoryDescriptor();
					memoryDescriptor.Load((XmlElement)childNode);
					memoryDescriptors.Add(memoryDescriptor);
				}
			}

			MemoryDescriptors = memoryDescriptors.ToArray();
            
		}


        #endregion Public Methods
    }
}
