// Managed shell of the ValreRex ASAP2 parser: the element wrapper and the members of the block, type, enum and
// file wrappers that the callers use and the other wrapper files do not hold. They read the native structs of
// the parser core (stand-in: stubs/ValreRex.ASAP2.Parser.Native).
using System;
using System.Runtime.InteropServices;

namespace ValreRex.ASAP2.Parser
{
    /// <summary>
    /// One element of a block instance: its type and its values (or embedded block instances). An element that
    /// the block does not hold is NULL and not existing, with no values.
    /// </summary>
    public struct Asap2Element
    {
        /// <summary>
        /// The struct only holds pointers into parser memory. Copies share the same native data,
        /// and nothing here frees it.
        /// </summary>
        unsafe internal MemoryManager* memoryManager;
        unsafe internal ElementScheme* schemeHandle;
        unsafe internal ElementData* dataPointer;

        unsafe internal Asap2Element(MemoryManager* pMemMan, ElementScheme* pScheme, ElementData* pData)
        {
            memoryManager = pMemMan;
            schemeHandle = pScheme;
            dataPointer = pData;
        }

        public unsafe bool IsNULL
        {
            // A NULL element comes from GetElementByKey when there is no match, or from a null
            // scheme or data pointer. Every accessor below either checks this or throws.
            get { return schemeHandle == null || dataPointer == null; }
        }

        public unsafe bool IsExisting
        {
            // IsNULL is tested first, so Existing is never read through a null pointer.
            get { return !IsNULL && dataPointer->Existing != 0; }
        }

        public unsafe uint Count
        {
            get { return IsNULL ? 0u : dataPointer->Count; }
        }

        public unsafe Asap2ElementType Type
        {
            // Built even for a NULL element. The resulting type then reports IsNULL, and its kind
            // predicates return false.
            get { return new Asap2ElementType(schemeHandle); }
        }

        /// <summary>
        /// The order matters. The null check runs before Count is read, and the index check before
        /// the kind check. For example, with Count 3, index 3 throws ArgumentOutOfRangeException. A
        /// request for Ident also accepts an Enum element, which matches Asap2ElementType.IsIdent.
        /// </summary>
        unsafe void CheckIndex(uint dwIdx, int kind)
        {
            if (IsNULL)
            {
                throw new InvalidOperationException("The element does not exist.");
            }
            if (dwIdx >= dataPointer->Count)
            {
                throw new ArgumentOutOfRangeException("dwIdx");
            }
            if (schemeHandle->Kind != kind && !(kind == ElementKind.Ident && schemeHandle->Kind == ElementKind.Enum))
            {
                throw new InvalidOperationException("The element " + Type.TypeName.String + " has another type.");
            }
        }

        public unsafe long GetInteger(uint dwIdx)
        {
            CheckIndex(dwIdx, ElementKind.Integer);
            // Values is read as a packed array of 64-bit integers, indexed by dwIdx.
            return ((long*)dataPointer->Values)[dwIdx];
        }

        public unsafe ulong GetUInt64(uint dwIdx)
        {
            // Reinterprets the bits without a range check, so a stored -1 comes back as
            // 18446744073709551615.
            return (ulong)GetInteger(dwIdx);
        }

        public unsafe double GetReal(uint dwIdx)
        {
            CheckIndex(dwIdx, ElementKind.Real);
            return ((double*)dataPointer->Values)[dwIdx];
        }

        public unsafe string GetString(uint dwIdx)
        {
            CheckIndex(dwIdx, ElementKind.String);
            // Values holds one UTF-16 string pointer per slot. A zero pointer in a slot gives
            // null, not an empty string.
            return Marshal.PtrToStringUni((IntPtr)((char**)dataPointer->Values)[dwIdx]);
        }

        public unsafe Asap2Symbol GetIdent(uint dwIdx)
        {
            CheckIndex(dwIdx, ElementKind.Ident);
            // The symbol is copied by value from the slot, keeping its text handle.
            return new Asap2Symbol(((SymbolData*)dataPointer->Values)[dwIdx]);
        }

        public unsafe Asap2Block GetEmbeddedBlock(uint dwIdx)
        {
            CheckIndex(dwIdx, ElementKind.Block);
            // Each slot holds a scheme and data pointer pair. The memory manager is passed on so
            // the embedded block can build elements of its own.
            BlockRef r = ((BlockRef*)dataPointer->Values)[dwIdx];
            return new Asap2Block(memoryManager, r.Scheme, (byte*)r.Data);
        }
    }

    public partial struct Asap2Block
    {
        public unsafe uint Count
        {
            // The data pointer is read as a BlockData header whose Count gives the number of
            // elements.
            get { return IsNULL ? 0u : ((BlockData*)dataPointer)->Count; }
        }

        public unsafe Asap2Element GetElement(uint dwIdx)
        {
            if (dwIdx >= Count)
            {
                throw new ArgumentOutOfRangeException("dwIdx");
            }
            // Scheme element dwIdx pairs with data element dwIdx. Element data sits in a
            // contiguous array, so pointer arithmetic selects it.
            return new Asap2Element(memoryManager, schemeHandle->Elements[dwIdx], ((BlockData*)dataPointer)->Elements + dwIdx);
        }

        /// <summary>The element whose type name is the key symbol; a NULL element when the block has none.</summary>
        public unsafe Asap2Element GetElementByKey(Asap2Symbol key)
        {
            SymbolData s;
            // The key's handle is copied out, so the comparison below uses the same Text
            // representation on both sides.
            key.WriteHandleTo(&s);
            for (uint i = 0; i < Count; i++)
            {
                // Text is compared with ==, not by string contents. The scan is linear, and the
                // first match wins if names repeat.
                if (schemeHandle->Elements[i]->Name.Text == s.Text)
                {
                    return GetElement(i);
                }
            }
            // Both pointers are null, so the caller gets an element whose IsNULL is true instead
            // of an exception.
            return new Asap2Element(memoryManager, null, null);
        }
    }

    public partial struct Asap2Symbol
    {
        unsafe internal Asap2Symbol(SymbolData symbol)
        {
            // Only the native text handle is kept; mString starts null.
            pchString = symbol.Text;
            mString = null;
        }
    }

    public partial struct Asap2BlockType
    {
        public unsafe bool IsNULL { get { return pScheme == null; } }
        /// <summary>
        /// Unlike IsNULL, these properties read pScheme directly, so callers must check IsNULL
        /// first.
        /// </summary>
        public unsafe bool IsBlocked { get { return (pScheme->Flags & BlockFlags.Blocked) != 0; } }
        public unsafe bool IsNamed { get { return (pScheme->Flags & BlockFlags.Named) != 0; } }
        public unsafe bool IsUnion { get { return (pScheme->Flags & BlockFlags.Union) != 0; } }
        public unsafe string Description { get { return Marshal.PtrToStringUni((IntPtr)pScheme->Description); } }

        public unsafe Asap2ElementType GetElementType(uint dwIdx)
        {
            if (dwIdx >= Count)
            {
                throw new ArgumentOutOfRangeException("dwIdx");
            }
            // The range is checked against the type's Count before the scheme's element array is
            // indexed.
            return new Asap2ElementType(pScheme->Elements[dwIdx]);
        }

        public override unsafe string ToString()
        {
            // A NULL type prints as an empty string, so it can be logged without a check.
            return IsNULL ? string.Empty : TypeName.String;
        }
    }

    public partial struct Asap2ElementType
    {
        /// <summary>
        /// Returns ElementKind.Null when there is no scheme. As a result, every Is* predicate below
        /// is false for a NULL type instead of dereferencing null.
        /// </summary>
        unsafe int Kind { get { return pScheme == null ? ElementKind.Null : pScheme->Kind; } }
        unsafe bool Flag(int f) { return pScheme != null && (pScheme->Flags & f) != 0; }

        public unsafe bool IsNULL { get { return pScheme == null; } }
        public unsafe Asap2Symbol TypeName { get { return new Asap2Symbol(pScheme->Name); } }
        public unsafe string Description { get { return Marshal.PtrToStringUni((IntPtr)pScheme->Description); } }
        public bool IsInteger { get { return Kind == ElementKind.Integer; } }
        public bool IsReal { get { return Kind == ElementKind.Real; } }
        public bool IsString { get { return Kind == ElementKind.String; } }
        /// <summary>
        /// Enum counts as an identifier, in line with CheckIndex, so GetIdent also reads enum
        /// elements.
        /// </summary>
        public bool IsIdent { get { return Kind == ElementKind.Ident || Kind == ElementKind.Enum; } }
        public bool IsEnum { get { return Kind == ElementKind.Enum; } }
        public bool IsEmbeddedBlock { get { return Kind == ElementKind.Block; } }
        public bool IsSubBlock { get { return Flag(ElementFlags.SubBlock); } }
        public bool IsRef { get { return Flag(ElementFlags.Ref); } }
        public bool IsArray { get { return Flag(ElementFlags.Array); } }
        public bool IsList { get { return Flag(ElementFlags.List); } }
        public bool IsSigned { get { return Flag(ElementFlags.Signed); } }
        public bool HasHexFormatting { get { return Flag(ElementFlags.Hex); } }
        public bool HasUnsignedFormatting { get { return Flag(ElementFlags.Unsigned); } }
        public bool HasDecimalFormatting { get { return Flag(ElementFlags.Decimal); } }
        /// <summary>
        /// True only when none of the three formatting flags is set.
        /// </summary>
        public bool HasDefaultFormatting { get { return !HasHexFormatting && !HasUnsignedFormatting && !HasDecimalFormatting; } }
        /// <summary>
        /// These read pScheme without the null guard that Kind and Flag use.
        /// </summary>
        public unsafe uint ByteSize { get { return pScheme->ByteSize; } }
        public unsafe uint ArraySize { get { return pScheme->ArraySize; } }
        public unsafe Asap2EnumType EnumType { get { return new Asap2EnumType(pScheme->Enum); } }
        public unsafe Asap2BlockType BlockType { get { return new Asap2BlockType(pScheme->Block); } }
    }

    public partial struct Asap2EnumType
    {
        /// <summary>
        /// With no enum, CountMembers is 0, so GetEnumMember then always throws.
        /// </summary>
        public unsafe uint CountMembers { get { return pEnum == null ? 0u : pEnum->Count; } }

        public unsafe Asap2EnumMember GetEnumMember(uint dwIdx)
        {
            if (dwIdx >= CountMembers)
            {
                throw new ArgumentOutOfRangeException("dwIdx");
            }
            // Members is a contiguous array, and dwIdx offsets into it.
            return new Asap2EnumMember(pEnum->Members + dwIdx);
        }
    }

    public partial struct Asap2EnumMember
    {
        public unsafe Asap2Symbol MemberName { get { return new Asap2Symbol(pEnumMember->Name); } }
        public unsafe long MemberValue { get { return pEnumMember->Value; } }
    }

    public partial struct FileInfo
    {
        /// <summary>The comment text that stands before the first ASAP2 keyword of the file.</summary>
        public unsafe string GetFileHeader()
        {
            // A missing file info yields an empty string rather than null.
            return pFileInfo == null ? string.Empty : Marshal.PtrToStringUni((IntPtr)pFileInfo->Header);
        }
    }
}
