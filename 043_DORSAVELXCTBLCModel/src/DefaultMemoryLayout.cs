/*
 * Builds the default memory layout as MEMORY_SEGMENT entries, plus a set of default calibration
 * handles. The layout comes from one of two paths. Load sends a MemoryLayout child to
 * LoadMemoryLayout and an XctDefaultHandleSet child to LoadCalibrationHandles;
 * LoadFromMemoryDescriptors builds segments from memory descriptors. Both paths write the same
 * segment array, so whichever writes last decides the result, though the XML path writes only in
 * the case noted inside. Every segment gets a single access entry whose physical address equals
 * its original address.
 */
namespace DORSAVEL.XCT.BLC.Model
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;
	using FunctionLibrary;

	public class DefaultMemoryLayout : IDefaultMemoryLayout
	{
		private IDefaultCalibrationHandle[] _calibrationHandles;
		private MEMORY_SEGMENT[] _memorySegments;

		/// <summary>
		/// Used only for GetMaskedAddress, when LoadMemoryLayout checks for repeated regions.
		/// </summary>
		private IMcu parent;

		public DefaultMemoryLayout(IMcu parent)
		{
			this.parent = parent;
		}

		public IDefaultCalibrationHandle[] CalibrationHandles => _calibrationHandles;

		public MEMORY_SEGMENT[] MemorySegments => _memorySegments;

		public void Load(XmlElement root)
		{
			foreach (XmlNode child in root)
			{
				string name = child.Name;

				// Element names are matched with and without the tns: prefix, as in every helper
				// below.
				if (name == "MemoryLayout" || name == "tns:MemoryLayout")
				{
					LoadMemoryLayout(child);
				}

				if (name == "XctDefaultHandleSet" || name == "tns:XctDefaultHandleSet")
				{
					LoadCalibrationHandles(child);
				}
			}
		}

		public void LoadFromMemoryDescriptors(IMemoryDescriptor[] memoryDescriptors)
		{
			// Only descriptors flagged IsDefaultMemoryLayout become segments, and the result
			// always replaces _memorySegments, so input with none of them leaves an empty array.
			List<MEMORY_SEGMENT> segments = new List<MEMORY_SEGMENT>();
			foreach (IMemoryDescriptor memoryDescriptor in memoryDescriptors)
			{
				if (!memoryDescriptor.IsDefaultMemoryLayout) continue;

				MEMORY_SEGMENT segment = new MEMORY_SEGMENT();
				segment.ADDRESS = memoryDescriptor.Address;
				segment.SIZE = memoryDescriptor.Size;
				segment.NAME = memoryDescriptor.Name;
				segment.LONG_ID = memoryDescriptor.Description;
				segment.PRG_TYPE = GetMemorySegmentType(memoryDescriptor.DefaultType);
				// Descriptor segments take ATTRIBUTE 0 and use the descriptor's own address as
				// their physical address.
				segment.ATTRIBUTE = 0;
				segment.IF_DATA_ETK_XETK = new IF_DATA_ETK_XETK();
				segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS = new ETK_XETK_ACCESS[1];
				segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0] = new ETK_XETK_ACCESS();
				segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE = DescriptorAccessToXctAccess(memoryDescriptor.Access);
				segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].PHYSICAL_ADDRESSSpecified = true;
				segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].PHYSICAL_ADDRESS = memoryDescriptor.Address;
				segments.Add(segment);
			}
			_memorySegments = segments.ToArray();
		}

		public static xetkAccessType DescriptorAccessToXctAccess(MemoryDescriptorAccess descriptorAccess)
		{
			switch (descriptorAccess)
			{
				// Read-only maps to NOT_RELEVANT_FOR_ETK_XETK; write-only and every other value fall
				// through to ETK_XETK_EMULATION_MEMORY.
				case MemoryDescriptorAccess.READ_ONLY: return xetkAccessType.NOT_RELEVANT_FOR_ETK_XETK;
				case MemoryDescriptorAccess.WRITE_ONLY: return xetkAccessType.ETK_XETK_EMULATION_MEMORY;
				default: break;
			}
			return xetkAccessType.ETK_XETK_EMULATION_MEMORY;
		}

		public static prgType GetMemorySegmentType(MemoryDescriptorType type)
		{
			// RAM maps to DATA, every calibration variant type and UNKNOWN_INVALID map to
			// RESERVED, and CODE or any value not listed maps to CODE.
			switch (type)
			{
				case MemoryDescriptorType.CODE: return prgType.CODE;
				case MemoryDescriptorType.RAM: return prgType.DATA;
				case MemoryDescriptorType.CALIBRATION_VARIANTS_PRESENT:
				case MemoryDescriptorType.CALIBRATION_VARIANTS_WRITABLE:
				case MemoryDescriptorType.UNKNOWN_INVALID:
				case MemoryDescriptorType.CALIBRATION_VARIANTS_ABSENT: return prgType.RESERVED;
				default: break;
			}
			return prgType.CODE;
		}

		private void LoadMemoryLayout(XmlNode root)
		{
			List<MEMORY_SEGMENT> segments = new List<MEMORY_SEGMENT>();

			List<ulong> originalAddresses = new List<ulong>();

			var segmentCount = new Dictionary<string, int>();

			bool detectedNaInLayout = false;

			foreach (XmlNode child in root)
			{
				if (child.Name == "MemoryRegion" || child.Name == "tns:MemoryRegion")
				{
					// The exclusion flag must read exactly true; other text, including True or a
					// missing flag, keeps the region.
					if (GetStringValueFromNode(child, "ExcludeFromXctDefaultLayout") == "true")
					{
						continue;
					}

					var typeName = GetStringValueFromNode(child, "Type");
					// RAM_OR_DATA regions never enter the default layout.
					if (typeName.Equals("RAM_OR_DATA"))
					{
						continue;
					}

					ulong originalAddress = GetUlongValueFromNode(child, "OriginalAddress");
					ulong maskedAddress = parent.GetMaskedAddress(originalAddress);
					// A region is dropped when its masked address is already in originalAddresses,
					// which holds the original addresses of the regions kept so far.
					if (originalAddresses.Contains(maskedAddress))
					{
						continue;
					}
					originalAddresses.Add(originalAddress);

					var segment = new MEMORY_SEGMENT();
					segment.ADDRESS = originalAddress;
					// A missing or unparseable Size or OriginalAddress becomes 0xFFFFFFFF through
					// GetUlongValueFromNode.
					segment.SIZE = GetUlongValueFromNode(child, "Size");
					segment.LONG_ID = GetStringValueFromNode(child, "Name");
					segment.PRG_TYPE = GetTypeValueFromNode(child, "Type");
					if (segment.PRG_TYPE == prgType.RESERVED)
						detectedNaInLayout = true;

					segment.ATTRIBUTE = GetLocationValueFromNode(child, "Location");

					segment.IF_DATA_ETK_XETK = new IF_DATA_ETK_XETK();
					segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS = new ETK_XETK_ACCESS[1];
					segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0] = new ETK_XETK_ACCESS();
					segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].EMULATION_TYPE = xetkAccessType.ETK_XETK_EMULATION_MEMORY;
					segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].PHYSICAL_ADDRESSSpecified = true;
					segment.IF_DATA_ETK_XETK.ETK_XETK_ACCESS[0].PHYSICAL_ADDRESS = originalAddress;

					// Segment names are numbered per type starting at 1: two CODE regions and one
					// DATA region become CODE_1, CODE_2 and DATA_1, in document order.
					if (segmentCount.ContainsKey(typeName))
					{
						int count = segmentCount[typeName] + 1;
						segmentCount[typeName] = count;
						segment.NAME = string.Format("{0}_{1}", typeName, count);
					}
					else
					{
						segmentCount.Add(typeName, 1);
						segment.NAME = typeName + "_1";
					}

					segments.Add(segment);
				}
			}

			// Segments replace the current layout only when at least one region has type RESERVED;
			// otherwise _memorySegments keeps its previous value, possibly null.
			if (detectedNaInLayout)
			{
				_memorySegments = segments.ToArray(); // if they are NA -> use default memory layout
			}
		}

		private void LoadCalibrationHandles(XmlNode root)
		{
			List<IDefaultCalibrationHandle> handles = new List<IDefaultCalibrationHandle>();

			// Only CalibrationHandle elements advance the index, so handles are numbered 0, 1, 2
			// and onward while other children are skipped; the result always replaces
			// _calibrationHandles.
			uint index = 0;
			foreach (XmlNode child in root)
			{
				if (child.Name == "CalibrationHandle" || child.Name == "tns:CalibrationHandle")
				{
					var handle = new DefaultCalibrationHandle();
					handle.Handle = index;
					handle.OriginalAddress = GetUlongValueFromNode(child, "OriginalAddress");
					handle.Size = GetUlongValueFromNode(child, "Size");

					handles.Add(handle);
					index++;
				}
			}

			_calibrationHandles = handles.ToArray();
		}

		private ulong GetUlongValueFromNode(XmlNode node, string nodeName)
		{
			var nodeNameNs  = string.Format("tns:{0}", nodeName);

			// Returned when no matching child parses; the first matching child that does parse
			// wins and ends the search.
			ulong value = 0xFFFFFFFF;
			ulong temp;
			foreach (XmlNode child in node)
			{
				if (child.Name == nodeName || child.Name == nodeNameNs)
				{
					if (Converters.TryGetULongValue(child.InnerText, out temp))
					{
						value = temp;
						break;
					}
				}
			}

			return value;
		}

		private string GetStringValueFromNode(XmlNode node, string nodeName)
		{
			var nodeNameNs = string.Format("tns:{0}", nodeName);

			foreach (XmlNode child in node)
			{
				if (child.Name == nodeName || child.Name == nodeNameNs)
				{
					return child.InnerText;
				}
			}

			// Null when no child matches; LoadMemoryLayout compares the result with true, so a
			// missing exclusion flag simply keeps the region.
			return null;
		}

		private prgType GetTypeValueFromNode(XmlNode node, string nodeName)
		{
			var nodeNameNs = string.Format("tns:{0}", nodeName);

			foreach (XmlNode child in node)
			{
				if(child.Name == nodeName || child.Name == nodeNameNs) 
				{
					string value = child.InnerText;
					if (value == "CODE")
					{
						return prgType.CODE;
					}
					else if (value == "DATA" || value == "DATA_NO_OVL")
					{
						return prgType.DATA;
					}

					// Any Type other than CODE, DATA or DATA_NO_OVL, and a missing Type, map to
					// RESERVED.
					return prgType.RESERVED;
				}
			}

			return prgType.RESERVED;
		}

		/// <summary>
		/// Like the other helpers, both the unprefixed and the "tns:" prefixed name are matched;
		/// a missing or unknown value falls back to INTERNAL.
		/// </summary>
		private locationType GetLocationValueFromNode(XmlNode node, string nodeName)
		{
			// Only a matching child whose text is INTERNAL or EXTERNAL ends the search; a matching
			// child with other text lets the loop go on to later matches.
			foreach (XmlNode child in node)
			{
				if (child.Name == nodeName || child.Name == "tns:" + nodeName)
				{
					string value = child.InnerText;
					if (value == "INTERNAL")
					{
						return locationType.INTERN;
					}
					else if(value == "EXTERNAL")
					{
						return locationType.EXTERN;
					}
				}
			}

			return locationType.INTERN;
		}
    }
}
