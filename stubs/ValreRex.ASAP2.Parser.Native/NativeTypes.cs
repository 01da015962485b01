// Stand-in for the native data structures of the ValreRex ASAP2 parser core (C++ structs reached through raw
// pointers by the managed shell). Layout rules the shell relies on: a scheme begins with its name symbol, an
// element scheme with a pointer to its owning block scheme, block data and file info with a file-info pointer.
using System;

namespace ValreRex.ASAP2.Parser
{
    public unsafe struct SymbolData { public char* Text; }

    public struct MemoryManager { public IntPtr Allocations; }

    public unsafe struct NativeSymbolTable { public IntPtr Table; public MemoryManager* Memory; }

    public struct NativeCommentTable { public IntPtr Comments; }

    public struct NativeDeclarationTable { public IntPtr Declarations; }

    /// <summary>Key given by SetKey; the stand-in never grants a licence for it.</summary>
    public struct LicenseState { public int KeyGiven; }

    /// <summary>Scheme selection and options.</summary>
    public struct ParserStateA { public int SchemeVersion; public int Flags; }

    /// <summary>Code page of the text conversion.</summary>
    public struct ParserStateB { public uint CodePage; }

    public unsafe struct FileInfoHandle { public FileInfoHandle* Parent; public char* PathName; public char* Header; }

    public unsafe struct FileSetHandle { public FileInfoHandle* First; }

    public static class BlockFlags { public const int Blocked = 1, Named = 2, Union = 4; }

    public unsafe struct BlockScheme
    {
        public SymbolData Name;
        public int Flags;
        public uint Count;
        public ElementScheme** Elements;
        public char* Description;
    }

    public static class ElementKind { public const int Null = 0, Integer = 1, Real = 2, String = 3, Ident = 4, Enum = 5, Block = 6; }

    public static class ElementFlags
    {
        public const int Optional = 1, Array = 2, List = 4, Signed = 8, Hex = 16, Unsigned = 32, Decimal = 64, SubBlock = 128, Ref = 256;
    }

    public unsafe struct ElementScheme
    {
        public BlockScheme* Parent;
        public SymbolData Name;
        public int Kind;
        public int Flags;
        public uint ByteSize;
        public uint ArraySize;
        public BlockScheme* Block;
        public EnumScheme* Enum;
        public char* Description;
    }

    public unsafe struct EnumScheme { public SymbolData Name; public uint Count; public EnumMemberDefinition* Members; }

    public struct EnumMemberDefinition { public SymbolData Name; public long Value; }

    /// <summary>One embedded block instance: its own scheme (IF_DATA content carries none of its own) and its data.</summary>
    public unsafe struct BlockRef { public BlockScheme* Scheme; public BlockData* Data; }

    /// <summary>Values of one element: long, double, char*, SymbolData or BlockRef items by kind.</summary>
    public unsafe struct ElementData { public int Existing; public uint Count; public void* Values; }

    public unsafe struct BlockData { public FileInfoHandle* File; public uint Count; public ElementData* Elements; }

    // A2ML definition structs (the A2ML interpretation itself is not part of this stand-in).
    public struct BlockDefinition { public SymbolData Name; public IntPtr Type; }
    public struct DeclarationDefinition { public int IsBlock; public IntPtr Definition; }
    public struct EnumTDMemberDefinition { public NativeTypes.TypeDefinitionBase Base; }
    public struct StructMemberDefinition { public NativeTypes.TypeDefinitionBase Base; }
    public struct TaggedStructMemberDefinition { public NativeTypes.TypeDefinitionBase Base; }
    public struct PredefTypeDefinition { public NativeTypes.TypeDefinitionBase Base; }
    public struct StructTypeDefinition { public NativeTypes.TypeDefinitionBase Base; }
    public struct EnumTypeDefinition { public NativeTypes.TypeDefinitionBase Base; }
    public struct TaggedStructTypeDefinition { public NativeTypes.TypeDefinitionBase Base; }
    public struct TaggedUnionTypeDefinition { public NativeTypes.TypeDefinitionBase Base; }

    public static class NativeTypes
    {
        public unsafe struct TypeDefinitionBase { public char* Comment; public int Kind; }
    }
}
