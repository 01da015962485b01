/*
 * Exposes native parser objects as managed value types that each wrap a single pointer. Equality
 * and hash codes use the pointer address only, so two symbols with identical text at different
 * addresses compare unequal. Each hash is the address truncated to 32 bits, which keeps equal
 * pointers at equal hashes. Type names are read from a SymbolData at the start of each scheme
 * record. Element schemes reach their parent block through their first pointer field.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace ValreRex.ASAP2.Parser
{
    public partial struct Asap2Symbol
    {
        /// <summary>
        /// pchString points to native UTF-16 text, and mString caches its managed copy after the
        /// first read.
        /// </summary>
        unsafe char* pchString;
        string mString;

        public unsafe string String
        {
            get
            {
                // Converts lazily; a null pointer leaves the cache null, so the conversion is
                // retried on each read. Because this is a struct, copies made before the first
                // read do not share the cache.
                if(mString == null)
                {
                    mString = Marshal.PtrToStringUni((IntPtr)pchString);
                }
                return mString;
            }
        }
        public unsafe bool IsEqual(ref Asap2Symbol symbol)
        {
            // Compares addresses, not characters, just like the == operator.
            return pchString == symbol.pchString;
        }

        public override unsafe int GetHashCode()
        {
            return (int)pchString;
        }
        public static unsafe bool operator ==(Asap2Symbol x, Asap2Symbol y)
        {
            return x.pchString == y.pchString;
        }

        public static unsafe bool operator !=(Asap2Symbol x, Asap2Symbol y)
        {
            return x.pchString != y.pchString;
        }

        /// <summary>
        /// Stores the native string pointer in the first pointer-sized slot of the target and
        /// returns that target, so the call can be used inline as an argument.
        /// </summary>
        internal unsafe SymbolData *WriteHandleTo(SymbolData *a)
        {
            *(void**)a = pchString;
            return a;
        }
        public override unsafe string ToString()
        {
            return String;
        }
    }

    public partial struct Asap2EnumMember
    {
        unsafe EnumMemberDefinition* pEnumMember;
        internal unsafe Asap2EnumMember(EnumMemberDefinition* pSchemeEnumMember)
        {
            pEnumMember = pSchemeEnumMember;
        }
        public override unsafe int GetHashCode()
        {
            return (int)pEnumMember;
        }
        public static unsafe bool operator ==(Asap2EnumMember x, Asap2EnumMember y)
        {
            return x.pEnumMember == y.pEnumMember;
        }

        public static unsafe bool operator !=(Asap2EnumMember x, Asap2EnumMember y)
        {
            return x.pEnumMember != y.pEnumMember;
        }

    }
    public partial struct Asap2EnumType
    {
        unsafe EnumScheme* pEnum;

        internal unsafe Asap2EnumType(EnumScheme* pSchemeEnum)
        {
            pEnum = pSchemeEnum;
        }

        public unsafe Asap2Symbol TypeName
        {
            get
            {
                // Assumes the enum scheme begins with its name symbol.
                return new Asap2Symbol(*(SymbolData*)pEnum);
            }
        }
        public override unsafe int GetHashCode()
        {
            return (int)pEnum;
        }
        public static unsafe bool operator ==(Asap2EnumType x, Asap2EnumType y)
        {
            return x.pEnum == y.pEnum;
        }

        public static unsafe bool operator !=(Asap2EnumType x, Asap2EnumType y)
        {
            return x.pEnum != y.pEnum;
        }
        public override unsafe string ToString()
        {
            // Builds a new symbol each time, so no string is cached between calls.
            return new Asap2Symbol(*(SymbolData*)pEnum).String;
        }
    }
    public partial struct Asap2BlockType
    {
        unsafe BlockScheme* pScheme;

        internal unsafe Asap2BlockType(BlockScheme *pScheme)
        {
            this.pScheme = pScheme;
        }
        public unsafe Asap2Symbol  TypeName
        {
            get
            {
                return new Asap2Symbol(*(SymbolData*)pScheme);
            }
        }
        public unsafe bool HasFixedElements
        {
            get
            {
                // HasFixedElements, HasOptionalElements and Count all ask the native scheme at
                // each read; nothing is cached on the managed side.
                return NativeParser.HasFixedElements(pScheme);
            }
        }
        public unsafe bool HasOptionalElements
        {
            get
            {
                return NativeParser.HasOptionalElements(pScheme);
            }
        }
        public unsafe uint Count
        {
            get
            {
                return NativeParser.GetElementCount(pScheme);
            }
        }
        public unsafe bool RemoveOptionalElement(int i)
        {
            // The index and the success result both come from the native call; a removal changes
            // the native scheme that every copy of this wrapper shares.
            return NativeParser.RemoveOptionalElement(pScheme, i);
        }
        public override unsafe int GetHashCode()
        {
            return (int)pScheme;
        }
        public static unsafe bool operator ==(Asap2BlockType x, Asap2BlockType y)
        {
            return x.pScheme == y.pScheme;
        }

        public static unsafe bool operator !=(Asap2BlockType x, Asap2BlockType y)
        {
            return x.pScheme != y.pScheme;
        }
    };
    public partial struct Asap2ElementType
    {
        unsafe ElementScheme* pScheme;

        internal unsafe Asap2ElementType(ElementScheme* pScheme)
        {
            this.pScheme = pScheme;
        }

        public unsafe Asap2BlockType Parent
        {
            get
            {
                // The first pointer field of an element scheme is taken as its parent block
                // scheme.
                return new Asap2BlockType(*(BlockScheme**)pScheme);
            }
        }

        public unsafe bool IsOptional
        {
            get
            {
                ElementScheme* ptr = pScheme;
                // Passes the parent block together with the element, because optionality is
                // decided per block.
                return NativeParser.IsOptionalElement(*(BlockScheme**)ptr, ptr);
            }
        }
        public override unsafe int GetHashCode()
        {
            return (int)pScheme;
        }

        unsafe internal ElementScheme* GetHandle()
        {
            return pScheme;
        }

        /// <summary>
        /// The two overloads let an element handle be compared with a raw ElementScheme pointer in
        /// either argument order.
        /// </summary>
        static internal unsafe bool EqualsNativePointer(ElementScheme* lhs, Asap2ElementType rhs)
        {
            ElementScheme* ptr = lhs;
            return ptr == rhs.pScheme;
        }

        static internal unsafe bool EqualsNativePointer(Asap2ElementType lhs, ElementScheme* rhs)
        {
            ElementScheme* ptr = lhs.pScheme;
            return ptr == rhs;
        }
        public static unsafe bool operator ==(Asap2ElementType x, Asap2ElementType y)
        {
            return x.pScheme == y.pScheme;
        }

        public static unsafe bool operator !=(Asap2ElementType x, Asap2ElementType y)
        {
            return x.pScheme != y.pScheme;
        }
    };
}
