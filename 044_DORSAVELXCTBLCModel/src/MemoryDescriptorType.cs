/*
 * Memory region type bits, which can be combined because of the Flags attribute; IMemoryDescriptor
 * keeps a list of these types together with a combined TypeMask.
 */
using System;
namespace DORSAVEL.XCT.BLC.Model
{
	[FlagsAttribute]
	public enum MemoryDescriptorType
	{
		Code					= 0x0001,
		Data					= 0x0002,
		Var						= 0x0004,
		Emulation				= 0x0008,
		ClusterEmulation		= 0x0010,
		GlobalEmulation			= 0x0020,
		RamArea					= 0x0040,
		AreaContainingCalDataStructure = 0x0080,
		RealEmulationRom		= 0x0100,
		CALIBRATION_VARIANTS_PRESENT = 0x0200,
		CALIBRATION_VARIANTS_WRITABLE = 0x0400,
		CALIBRATION_VARIANTS_ABSENT = 0x0800,
		UNKNOWN_INVALID			= 0x1000,
		Flash					= 0x2000,
		Shared					= 0x4000,
		TraceMemory				= 0x8000,
		REGISTER				= 0x10000,
		OfflineData				= 0x20000,
		Checksum				= 0x40000,
		FlashCode				= 0x80000,
		Calibration				= 0x100000,
		HC_DATA					= 0x200000,
		PARALLEL_SHARED_MC_MMU	= 0x400000,
		/// <summary>
		/// CODE, RAM, EmulationRom and CALIBRATION reuse existing bits, so RAM | Code gives 0x0003,
		/// the same as Data | Code.
		/// </summary>
		CODE					= Code,
		RAM						= Data,
		EmulationRom			= Emulation,
		CalibrationData			= 0x800000,
		CALIBRATION				= Calibration,
		CODE_BLOCK				= 0x1000000,
		Reserved				= 0x2000000
	}
}
