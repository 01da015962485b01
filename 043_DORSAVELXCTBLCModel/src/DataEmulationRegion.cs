/*
 * Describes one data emulation region by original address, physical address and size; Load reads
 * these from child elements named with or without a tns: prefix.
 */
using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
	using FunctionLibrary;

	public class DataEmulationRegion : IDataEmulationRegion
	{
		#region fields
		private ulong originalAddress;
		private ulong physicalAddress;
		private ulong size;
		#endregion

		#region new members
		public ulong OriginalAddress
		{
			get { return originalAddress; }
			set { originalAddress = value; }
		}

		public ulong PhysicalAddress
		{
			get { return physicalAddress; }
			set { physicalAddress = value; }
		}

		public ulong Size
		{
			get { return size; }
			set { size = value; }
		}
		#endregion

		#region internal methods
		internal void Load(XmlNode node)
		{
			// Iterating the node enumerates its direct children; any of the three values whose
			// child is absent keeps its current value, which is zero on a fresh object.
			foreach (XmlNode child in node)
			{
				string name = child.Name;

				if (name == "tns:OriginalAddress" || name == "OriginalAddress")
				{
					Converters.TryGetULongValue(child.InnerText, out originalAddress);
				}
				else if (name == "tns:PhysicalAddress" || name == "PhysicalAddress")
				{
					Converters.TryGetULongValue(child.InnerText, out physicalAddress);
				}
				else if (name == "tns:Size" || name == "Size")
				{
					Converters.TryGetULongValue(child.InnerText, out size);
				}
			}
		}
		#endregion
	}
}
