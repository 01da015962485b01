using System.Linq;

namespace Dorsavel.ETKA2LHandler
{
	/// <summary>
	/// This class comprehends information about address mapping.
	/// Address mapping means that - in terms of this class - 
	/// memory from [address1 - address2] is mapped to memory [address3 - address4].
	/// </summary>
	internal class AddressMappingInfo
	{
		private ulong originAddress;
		private ulong mappedAddress;
		private ulong size;
		private ulong end;

		#region public methods

		public AddressMappingInfo()
		{
		}

		public AddressMappingInfo(ulong originAddress, ulong mappedAddress, ulong size)
		{
			this.OriginAddress = originAddress;
			this.MappedAddress = mappedAddress;
			this.Size = size;
		}

		/// <summary>
		/// Start address of the original memory.
		/// </summary>
		public ulong OriginAddress {
			get { return this.originAddress; } 
			set { this.originAddress = value; }
		}

		public ulong MappedAddress
		{
			get { return this.mappedAddress; }
			set { this.mappedAddress = value; }
		}

		/// <summary>
		/// Size of the memory 
		/// </summary>
		public ulong Size
		{
			get { return this.size; }
			set
			{
				this.size = value;
				// End is inclusive and computed from the current originAddress, so OriginAddress
				// must be set before Size; for example origin 0x1000 with size 0x100 gives end
				// 0x10FF.
				this.end = this.originAddress + this.size - 1;
			}
		}

		/// <summary>
		/// Checks if the specified original memory contains the specified address.
		/// </summary>
		public bool ContainsOriginAddress(ulong address)
		{
			return ((address >= this.originAddress) && (address <= this.end));
		}

		/// <summary>
		/// Gets the address in the mapped memory which is associated with the
		/// specified address in the original memory.
		/// </summary>
		public ulong GetMappedAddress(ulong address)
		{
			// Addresses outside the origin range pass through unchanged instead of failing.
			if (!ContainsOriginAddress(address))
			{
				return address;
			}

			// The signed offset keeps the shift direction; for example origin 0x1000 mapped to
			// 0x3000 gives offset -0x2000, so 0x1010 maps to 0x3010.
			long offset = (long)this.originAddress - (long)this.mappedAddress;
			if (offset >= 0)
			{
				return address - (ulong)offset;
			}
			else
			{
				return address + (ulong)(offset * -1);
			}
		}
		#endregion
	}
}
