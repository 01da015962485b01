using System;
namespace DORSAVEL.XCT.BLC.Model
{
	/// <summary>
	/// Flags attribute. A descriptor can belong to several types; see TypeMask.
	/// </summary>
	[FlagsAttribute]
	public enum MemoryDescriptorType
	{
		Code					= 0x0001,
		Data					= 0x0002,
		Var						= 0x0004,
		Emulation				= 0x0008,
		ClusterEmulation		= 0x0010,
		GlobalEmulation			= 0x0020
	}
}
